using UnityEngine;

/// <summary>
/// Names the experience the scene runs. Its level name is published as the static name when it
/// wakes, so the experience roots and the metrics can read it.
/// </summary>
public class AdditiveExperience : MonoBehaviour {

	public static new string name;

	[SerializeField] private string levelName;

	void Awake() {
		name = levelName;
	}
}
