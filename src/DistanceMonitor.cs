/*
 * Warns the user through the activity indicator when the camera comes within a scaled distance of
 * this object while tracking is active. Update moves between a one-time initial alert and a
 * repeating alert. The repeating alert also plays a sound and sends OnBecameTooClose. Setting
 * hasCrossedThreshold, directly or through SwitchToRepeatingAlert, switches to the repeating
 * alert. ClearAlerts or Restart go back to the initial alert.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class DistanceMonitor : MonoBehaviour {
	
	bool isFrench;
	private static DistanceMonitor _instance;

	private Transform _camera;
	private Transform _transform;
	private float distance;
	
	public float distanceThreshold;
	public float initialThreshold;

	[HideInInspector]
	public bool hasCrossedThreshold;
	private bool alertVisible;
	/// <summary>
	/// Set when the user dismisses an alert by tapping. It blocks the initial alert until the
	/// camera moves back beyond the threshold.
	/// </summary>
	private bool alertClearedManually;
	
	public bool initialAlert;
	public bool repeatingAlert;
	
	public string initialText;
	public string initialTextFrench;
	
	public string repeatingText;
	public string repeatingTextFrench;
	
	public GameObject eventReceiver;
	
	public Transform scaleTransform;

	public static DistanceMonitor Instance {
		get {
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		// The most recently started monitor becomes the static instance used by ClearAlerts and
		// SwitchToRepeatingAlert.
		_instance = this;

		hasCrossedThreshold = false;
		alertVisible = false;

		_transform = gameObject.transform;
		GameObject camera = Camera.mainCamera.gameObject;
		if(camera != null) {
			_camera = camera.transform;
		}
		
		if(eventReceiver == null) {
			eventReceiver = gameObject;
		}
		
		if(French_Settings.is_French) {
			initialText = initialTextFrench;
			repeatingText = repeatingTextFrench;
		}
		
		if(scaleTransform == null) {
			scaleTransform = gameObject.transform;
		}
	}
	
	public static void ClearAlerts() {
		Instance.Restart();
	}
	
	public static void SwitchToRepeatingAlert() {
		Instance.hasCrossedThreshold = true;
	}
	
	public void Restart() {
		ActivityIndicator.Hide();
		
		hasCrossedThreshold = false;
		alertVisible = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(_camera == null) {
			return;
		}
		
		if(PointCloudBehaviour.HasTracking()) {
			distance = Vector3.Distance(_transform.position, _camera.position);
			
			// The threshold grows with scaleTransform's x scale: a threshold of 0.5 on a transform
			// scaled 2 raises alerts at distances of 1.0 or less.
			if(distance > distanceThreshold * scaleTransform.localScale.x ) {

				if(alertVisible) {
					ActivityIndicator.Hide();
					alertVisible = false;
				}
				
				if(alertClearedManually) {
					alertClearedManually = false;
				}

			} else {
					
				if(!hasCrossedThreshold) {
					if(initialAlert && !alertClearedManually && !alertVisible && !PreviewDisplay.previewVisible) {
						ActivityIndicator.ShowWithIcon(initialText, "noicon");
                        alertVisible = true;
					}
				} else if(repeatingAlert && !alertVisible && !PreviewDisplay.previewVisible) {
					ActivityIndicator.ShowError(repeatingText);
					audio.Play();
					alertVisible = true;
					eventReceiver.SendMessage("OnBecameTooClose", SendMessageOptions.DontRequireReceiver);
				}
				
				// A Fire1 release hides whichever alert is showing. The repeating branch does not
				// check alertClearedManually, so that alert shows again on the next frame.
				if(alertVisible && Input.GetButtonUp("Fire1")) {
					ActivityIndicator.Hide();
					alertVisible = false;
					alertClearedManually = true;
				}
				
			}
			
		} else {
			// Losing tracking hides the alert but leaves hasCrossedThreshold and
			// alertClearedManually unchanged.
			if(alertVisible) {
				ActivityIndicator.Hide();
				alertVisible = false;
			}
		}
		
	}
	
	void OnDestroy() {
		Restart();
	}

}
