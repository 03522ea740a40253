using UnityEngine;

[ExecuteInEditMode]
public class Gravity : MonoBehaviour {
	private Transform _transform;

	// Use this for initialization
	void Start () {
		Input.gyro.enabled = true;
		// updateInterval is in seconds, so 0.01 asks for about 100 samples a second.
		Input.gyro.updateInterval = .01f;
		_transform = gameObject.transform;
	}

	// Update is called once per frame
	void Update () {
		//get gravity as vector.
		Vector3 z = Input.gyro.gravity;
		//lookat turn in direction
		_transform.LookAt(z * 1000f , Vector3.up);
	}
}
