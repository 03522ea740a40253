using UnityEngine;

/// <summary>
/// Sits on the scene's "PointCloudSceneRoot" object and raises gained_Tracking and lost_Tracking
/// when the tracker gains or loses tracking.
/// </summary>
public class PointCloudSceneRoot : MonoBehaviour {

	public static event System.Action gained_Tracking;
	public static event System.Action lost_Tracking;

	private bool hasTracking = false;

	void Update() {
		if(PointCloudBehaviour.HasTracking() == hasTracking)
			return;

		hasTracking = !hasTracking;

		if(hasTracking) {
			if(gained_Tracking != null) gained_Tracking();
		}
		else if(lost_Tracking != null) lost_Tracking();
	}
}
