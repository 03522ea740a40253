// Jobs 6 and 7: the speed warning and the distance alerts.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MonitorTests : SceneTest
{
	private DistanceMonitor monitor;
	private TooCloseProbe receiver;

	private class TooCloseProbe : MonoBehaviour
	{
		public int count;

		void OnBecameTooClose() { count++; }
	}

	private void Speed(string mode)
	{
		Type modes = typeof(SpeedMonitor).GetNestedType("AccelerationMode", BindingFlags.NonPublic);
		Add<SpeedMonitor>(Obj("Speed"), "maxAccel", 2f, "mode", Enum.Parse(modes, mode));
		Run();
	}

	[Fact]
	public void Job06_SpeedWarningShowsForOneSecondWhileTracking()
	{
		Speed("Average");
		PointCloudBehaviour.State = pointcloud_state.POINTCLOUD_STATE_INITED;
		EngineHost.userAcceleration = new Vector3(0.3f, 0.3f, 0.3f);
		EngineHost.Frames(2);
		Assert.Contains("You're moving too fast, slow down!", EngineHost.labels);
		EngineHost.userAcceleration = Vector3.zero;
		EngineHost.Frames(45);
		Assert.True(ActivityIndicator.isVisible);
		EngineHost.Frames(10);
		Assert.False(ActivityIndicator.isVisible);
	}

	[Fact]
	public void Job06_NoWarningWhileIdleOrUnderAnotherIndicator()
	{
		Speed("OnlyY");
		EngineHost.userAcceleration = new Vector3(0f, -0.3f, 0f);
		EngineHost.Frames(2);
		Assert.False(ActivityIndicator.isVisible);
		PointCloudBehaviour.State = Track;
		ActivityIndicator.ShowError("Too close");
		EngineHost.Frames(60);
		Assert.Equal(new[] { "Too close" }, EngineHost.labels);
	}

	private void Distance()
	{
		MainCamera(Vector3.zero);
		GameObject scaler = Obj("Scale"), model = Obj("Model");
		scaler.transform.localScale = new Vector3(2f, 2f, 2f);
		receiver = Add<TooCloseProbe>(Obj("Receiver"));
		Add<EnableDistanceMonitor>(model);
		monitor = model.GetComponent<DistanceMonitor>();
		Set(monitor, "distanceThreshold", 1f, "initialAlert", true, "repeatingAlert", true, "initialText", "Too close",
			"repeatingText", "Back off", "eventReceiver", receiver.gameObject, "scaleTransform", scaler.transform);
		PointCloudBehaviour.State = Track;
		Move(1.5f);
	}

	private void Move(float z)
	{
		monitor.transform.position = new Vector3(0f, 0f, z);
		Run(2);
	}

	[Fact]
	public void Job07_DistanceAlertsFollowTheApproach()
	{
		Distance();
		Assert.Contains("Too close", EngineHost.labels);
		Move(5f);
		Assert.False(ActivityIndicator.isVisible);
		Move(1.5f);
		Assert.True(ActivityIndicator.isVisible);

		EngineHost.ReleaseButton("Fire1");
		EngineHost.Frame();
		DistanceMonitor.SwitchToRepeatingAlert();
		EngineHost.Frames(2);
		Assert.Contains("Back off", EngineHost.labels);
		Assert.Single(monitor.audio.played);
		Assert.Equal(1, receiver.count);
		Tracking(Idle);
		Assert.False(ActivityIndicator.isVisible);

		DistanceMonitor.ClearAlerts();
		Assert.False(monitor.hasCrossedThreshold);
		monitor.enabled = false;
		Send(monitor, "OnCrossedThreshold");
		Send(monitor, "SetThreshold", 3f);
		Assert.True(monitor.enabled);
		Assert.Equal(3f, monitor.distanceThreshold);
	}

	[Fact]
	public void Job07_NoAlertUnderAPreviewAndADismissedAlertWaitsForMovingAway()
	{
		PreviewDisplay.previewVisible = true;
		Distance();
		Assert.False(ActivityIndicator.isVisible);
		PreviewDisplay.previewVisible = false;
		EngineHost.Frame();
		Assert.True(ActivityIndicator.isVisible);
		EngineHost.ReleaseButton("Fire1");
		EngineHost.Frames(5);
		Assert.False(ActivityIndicator.isVisible);
		Move(5f);
		Move(1.5f);
		Assert.True(ActivityIndicator.isVisible);
	}
}
