/*
 * Shows a brief too-fast warning when the gyro's user acceleration exceeds maxAccel. The
 * acceleration is first reduced to one number by the chosen mode and then scaled by ten.
 */
using UnityEngine;

public class SpeedMonitor : MonoBehaviour {

	private float avgAccel;
	[SerializeField] private AccelerationMode mode;
	public float maxAccel;
	private readonly string _Warning = "You're moving too fast, slow down!";
	private readonly string _frWarning = "Ralentissez";
	
	private enum AccelerationMode {Average, OnlyX, OnlyY, OnlyZ, SqrMag}
	
	void Update() {
		switch(mode) {
		case AccelerationMode.Average:
			avgAccel = (Input.gyro.userAcceleration.x + Input.gyro.userAcceleration.y + Input.gyro.userAcceleration.z)/3f;
			break;
		case AccelerationMode.OnlyX:
			avgAccel = Input.gyro.userAcceleration.x;
			break;
		case AccelerationMode.OnlyY:
			avgAccel = Input.gyro.userAcceleration.y;
			break;
		case AccelerationMode.OnlyZ:
			avgAccel = Input.gyro.userAcceleration.z;
			break;
		case AccelerationMode.SqrMag:
			avgAccel = Input.gyro.userAcceleration.sqrMagnitude;
			break;
		default:
			
			break;
		}
		
		//Increasing range to better than +/-1 for X,Y,Z
		avgAccel *= 10f;
		
		// With OnlyX and x = 0.15 the value is 1.5, so a maxAccel of 1 triggers the warning.
		// SqrMag values are squares and are never negative.
		if(Mathf.Abs(avgAccel) > maxAccel) {
			OnUserTooFast();
		}
		
	}
	
	public void OnUserTooFast() {
		// An indicator already shown, by this script or another, blocks both the warning and its
		// hide timer.
		if(ActivityIndicator.isVisible) {
			return;
		}
		
		if(PointCloudBehaviour.State == pointcloud_state.POINTCLOUD_STATE_TRACK ||
		   PointCloudBehaviour.State == pointcloud_state.POINTCLOUD_STATE_ACCEPT ||
		   PointCloudBehaviour.State == pointcloud_state.POINTCLOUD_STATE_INITED)  {
			ActivityIndicator.ShowError(French_Settings.is_French ? _frWarning : _Warning);
			// HideIndicator hides the warning one second later.
			Invoke("HideIndicator", 1);
		}
	}
	
	public void HideIndicator() {
		ActivityIndicator.Hide();
	}
	
	void OnDestroy() {
		HideIndicator();
	}

}
