using UnityEngine;

public class REP_GyroCamera : MonoBehaviour
{
	private bool gyroAvailable;
	private Gyroscope gyro;
	private Quaternion rotationFix = Quaternion.identity;
    private float compassHeading;

	// Use this for initialization
	void Start()
	{
		//get parent
		Transform parent = transform.parent;

        // The camera is nested under a new parent so a fixed base orientation can sit above the
        // gyro-driven local rotation.
        GameObject camParent = new GameObject("camParent");
		
		//setup camera position
		camParent.transform.position = transform.position;
		
		//parent camera under cameraParent
		transform.parent = camParent.transform;
		
		//unparent cameraParent
		camParent.transform.parent = parent;
		
		gyroAvailable = SystemInfo.supportsGyroscope;
		
		if (gyroAvailable) {

            gyro = Input.gyro;
			gyro.enabled = true;
			
			if(Screen.orientation == ScreenOrientation.LandscapeLeft) {
                camParent.transform.eulerAngles = new Vector3(90, 90, 0);
				transform.eulerAngles = new Vector3(90, 90, 0);
				
				// (0,0,0.7071,0.7071) is a 90° turn about z; Portrait uses (0,0,1,0), a 180° turn.
				rotationFix = new Quaternion(0f, 0f, 0.7071f, 0.7071f);
				
				
			} else if(Screen.orientation == ScreenOrientation.Portrait) {
                camParent.transform.eulerAngles = new Vector3(90, 180, 0);
				
				rotationFix = new Quaternion(0f, 0f, 1f, 0f);
			}
			
			
		}else{
			print ("NO GYRO");
		}
	}

	// Update is called once per frame
	void Update () {
		//update camera from gyroscope, convert from right hand to left hand coord
		if (gyroAvailable) {
			// Set as local rotation, so the parent's fixed base orientation still applies on top.
			transform.localRotation = gyro.attitude * rotationFix;
			
			transform.Translate(0,0,0, Space.Self);
		}
	}
}
