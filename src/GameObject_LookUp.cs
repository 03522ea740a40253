/*
 * Turns this object every late frame relative to the main camera, but only on devices that report
 * a gyroscope.
 */
using UnityEngine;

public class GameObject_LookUp: MonoBehaviour {
	private Transform _transform;

	private bool gyroAvailable;
	private Gyroscope gyro;
	private Quaternion rotationFix;

	[SerializeField] private bool is_Gyro;
	private Vector3 Actual_Gravity = Vector3.zero;

	void Start() {
		gyroAvailable = SystemInfo.supportsGyroscope;

		if (gyroAvailable) {
			Input.ResetInputAxes();
			gyro = Input.gyro;
			gyro.enabled = true;
		} else {
			Debug.Log("NO GYRO");
		}
	}

	void LateUpdate() {
		// Without is_Gyro the object faces a point one unit below the camera. With it, the object
		// faces the camera itself, using the gyro's gravity vector as its up direction.
		if (gyroAvailable && !is_Gyro) {
			Actual_Gravity = Vector3.down;
			transform.LookAt(Camera.mainCamera.transform.position + Actual_Gravity);
		} else if(gyroAvailable && is_Gyro) {
			Actual_Gravity = gyro.gravity;
			transform.LookAt(Camera.mainCamera.transform.position, Actual_Gravity);
		} 
	}
}
