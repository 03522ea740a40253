using UnityEngine;

/// <summary>
/// Turns the object about its axis, from a slider (OnSliderChange) or by degrees (SetRotation).
/// The slider's rest value gives the start rotation; ResetRotation restores it.
/// </summary>
public class RotateObject : MonoBehaviour {

	public static bool locked = false;

	public Vector3 axis = Vector3.up;
	// The slider's value at rest: 0 for a horizontal slider, 0.5 for a vertical one.
	public float restValue = 0f;
	// Degrees turned over the slider's whole travel.
	public float range = 360f;

	private Quaternion _startRotation;

	void Start() {
		_startRotation = transform.localRotation;
	}

	void OnSliderChange(float value) {
		SetRotation((value - restValue) * range);
	}

	void SetRotation(float degrees) {
		if(locked)
			return;

		transform.localRotation = _startRotation * Quaternion.Euler(axis * degrees);
	}

	void ResetRotation() {
		transform.localRotation = _startRotation;
	}
}
