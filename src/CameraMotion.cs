/*
 * Turns the camera from the device gyroscope's attitude or, when there is no gyroscope, from
 * presses on four direction buttons. Start inserts a new CameraMotion parent between the camera
 * and its original parent, and records the scene root's local pose so that Gyroscope_Stop can
 * reattach the root and restore that pose. While the gyro runs, LateUpdate detaches the scene root
 * from this object so it stays put as the camera turns.
 */
using UnityEngine;

public class CameraMotion : MonoBehaviour
{
	[SerializeField] private GameObject _sceneRoot;
	private Vector3 _position;
	private Quaternion _rotation;
    private float deltaXAngle;
    private float deltaYAngle;
    private Transform _transform;
	private bool gyroAvailable;
	private Gyroscope gyro;
	private Quaternion rotationFix;
	private bool gyro_Started;
	
	enum ButtonAlignmentV { TOP, BOTTOM, CENTER };
	enum ButtonAlignmentH { LEFT, RIGHT, CENTER };
	[SerializeField] private float deltaAngleOnButtonPressed = 60;

	void Start()
	{
		_transform = transform;
		_position = _sceneRoot.transform.localPosition;
		_rotation = _sceneRoot.transform.localRotation;

		Transform parent = _transform.parent;
		GameObject camParent = new GameObject("CameraMotion");
		camParent.transform.position = this.transform.position;
		_transform.parent = camParent.transform;
		camParent.transform.parent = parent;

		gyroAvailable = SystemInfo.supportsGyroscope;
		gyro = Input.gyro;

		if (gyroAvailable)
		{
			Input.ResetInputAxes();
			gyro.enabled = true;

			// Corrects the device attitude for the screen orientation read once in Start; later
			// orientation changes are not applied.
			if(Screen.orientation == ScreenOrientation.LandscapeLeft)
			{
				rotationFix = Quaternion.Euler(0.0f, 0.0f, 180.0f);
			}
			else if (Screen.orientation == ScreenOrientation.Portrait)
			{
				rotationFix = Quaternion.Euler(0.0f, 0.0f, 90.0f);
			}
			else if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			{
				rotationFix = Quaternion.Euler(0.0f, 0.0f, 270.0f);
			}
			else
			{
				rotationFix = Quaternion.identity;
			}
		}
	}

	/// <summary>
	/// Presses only add to a pending delta, which LateUpdate scales by frame time and then clears;
	/// at 60 fps one press turns by 60 × 0.016 ≈ 1 degree.
	/// </summary>
	public void onRight_Pressed()
	{
		deltaYAngle += deltaAngleOnButtonPressed;
	}

	public void onLeft_Pressed()
	{
		deltaYAngle -= deltaAngleOnButtonPressed;
	}

	public void onDown_pressed()
	{
		deltaXAngle += deltaAngleOnButtonPressed;
	}

	public void onUp_Pressed()
	{
		deltaXAngle -= deltaAngleOnButtonPressed;
	}

    void LateUpdate()
    {
		if(!gyroAvailable)
		{
			float delta = Time.deltaTime;
			Vector3 euler = _transform.localEulerAngles;

			// Pitch is clamped to ±85 degrees, while yaw accumulates without bound.
			euler.x = ClampAngle(euler.x + deltaXAngle * delta , -85,85);
	        euler.y += deltaYAngle * delta;

	        _transform.localEulerAngles = euler;
	        deltaXAngle = deltaYAngle = 0.0f;
		}
		else if(gyro_Started)
		{
			// Each frame the camera takes the gyro attitude with the orientation correction
			// applied on the right.
			_transform.localRotation = gyro.attitude * rotationFix;
			
			if (_sceneRoot.transform.parent == gameObject.transform)
				_sceneRoot.transform.parent = null;
		}
    }


	public void Gyroscope_Stop()
	{
		gyro.enabled = false;
		gyro_Started = false;
		
		_sceneRoot.transform.parent = transform;
		_sceneRoot.transform.localPosition = _position;
		_sceneRoot.transform.localRotation = _rotation;
	}
	
	public void Gyroscope_Play()
	{
		Debug.Log("Enabling the GYRO : " + gyroAvailable);
		gyro_Started = true;
		gyro.enabled = true;
		
		Debug.Log("Gyro enabled : " + gyro.enabled);

	}

    /// <summary>
    /// Euler angles read back in 0–360, so 350 maps to -10 and is kept, while 100 stays 100 and is
    /// clamped to 85.
    /// </summary>
    float ClampAngle(float theta, float min, float max)
    {
        if (theta > 180) // if theta get greater than 180, then practically, we consider as a negative angle 
            theta -= 360; // i.e : 270 degree = 90 + (- 90) = -90 degree, 340 degree = -20 degree

        return theta > max ? max : theta < min ? min : theta;
    }
}
