// Stand-in for the point-cloud SLAM tracker (not the tracker itself): a device, so the host sets the
// tracker's state through PointCloudBehaviour.State; StartSlam and ResetSlam move it as the tracker would.
public enum pointcloud_state { POINTCLOUD_STATE_IDLE, POINTCLOUD_STATE_INITED, POINTCLOUD_STATE_ACCEPT, POINTCLOUD_STATE_TRACK }

public class PointCloudBehaviour
{
	public static bool drawPoints;

	/// <summary>Host knob: the tracker's state.</summary>
	public static pointcloud_state State = pointcloud_state.POINTCLOUD_STATE_IDLE;

	/// <summary>The tracker starts initialising.</summary>
	public static void StartSlam() { State = pointcloud_state.POINTCLOUD_STATE_INITED; }

	/// <summary>The tracker goes back to idle, and tracking is lost.</summary>
	public static void ResetSlam() { State = pointcloud_state.POINTCLOUD_STATE_IDLE; }

	public static bool HasTracking() { return State == pointcloud_state.POINTCLOUD_STATE_TRACK; }
}
