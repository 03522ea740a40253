/*
 * Shows and hides the screenshot, video-capture and share buttons in response to static events
 * from tracking, preview, recording and native sharing, and starts sharing of the last photo or
 * video. Three flags hold the state: previewIsVisible, video_Sharing and _forceHideUI. A tracking
 * gain reveals the capture buttons only when none of them is set, and a tracking loss leaves the
 * buttons alone during a preview or a video share. Start subscribes the handlers and OnDestroy
 * removes the same ones.
 */
using UnityEngine;

public class Share_Manager : MonoBehaviour {

	private static Share_Manager _instance;

	/// <summary>
	/// AddComponent runs Awake on the new object, which stores _instance, so the getter returns the
	/// component it just created.
	/// </summary>
	public static Share_Manager Instance {
		get{
		if(_instance == null){
			var newSM = new GameObject("Share_Manager");
			newSM.AddComponent<Share_Manager>();
		}
		return _instance;
		}
	}

	#region VARIABLES!

	public string shareAppText;
	public string shareAppTextFrench;
	
	[SerializeField]private GameObject screenshotButton;
	[SerializeField]private GameObject videoCaptureButton;
	[SerializeField]private GameObject shareButton;

	[SerializeField]private string shareText = "share text";
	[SerializeField]private string shareTextFrench = "share text";

	[SerializeField] private Camera[] UI_Camera;
	[SerializeField] private UISprite _hide_Sprite;
	
	private bool previewIsVisible;
	private bool video_Sharing;
	
	private bool _forceHideUI;

	#endregion
	private void Awake(){
		_instance = this;
	}

	/// <summary>
	/// Setting true hides both capture buttons at once; setting false shows them immediately,
	/// whether or not tracking is present.
	/// </summary>
	public bool forceHideUI{
		get{ return _forceHideUI; }
		set{ 
			_forceHideUI = value;
			set_CaptureButtonTo(!value);
		}
	}

	private void OnGUI() {
	}

	void Start () {
		// Default states to be sure deactivate after a scene change
		shareButton.SetActive(false);
		screenshotButton.SetActive(false);
		videoCaptureButton.SetActive(false);

		PointCloudSceneRoot.gained_Tracking += onTrackingGained;
		PointCloudSceneRoot.lost_Tracking += onTrackingLost;

		UDTSetUpTarget.gained_Tracking += onTrackingGained;
		UDTSetUpTarget.lost_Tracking += onTrackingLost;

		PreviewDisplay.previewShown += onPreviewShown;
		PreviewDisplay.previewClosed += onPreviewClosed;

		Button_StartStopRecord.VideoStarted += onVideoStarted;

		NativeSharing.SharedSuccess += onSharingSuccess;
		NativeSharing.SharedFailed += onSharingFailed;

		// The French caption replaces shareText once here, while ShareApp picks its language on
		// every call.
		if(French_Settings.is_French)
		shareText = shareTextFrench;

	}

	void OnDestroy(){
		PointCloudSceneRoot.gained_Tracking -= onTrackingGained;
		PointCloudSceneRoot.lost_Tracking -= onTrackingLost;
		
		UDTSetUpTarget.gained_Tracking -= onTrackingGained;
		UDTSetUpTarget.lost_Tracking -= onTrackingLost;

		PreviewDisplay.previewShown -= onPreviewShown;
		PreviewDisplay.previewClosed -= onPreviewClosed;

		Button_StartStopRecord.VideoStarted -= onVideoStarted;

		NativeSharing.SharedSuccess -= onSharingSuccess;
		NativeSharing.SharedFailed -= onSharingFailed;
	}

	#region callbacks

	private void onTrackingGained() {
		if(video_Sharing || previewIsVisible || forceHideUI)
			return;
		
		videoCaptureButton.SetActive(true);
		screenshotButton.SetActive(true);
	}

	/// <summary>
	/// forceHideUI is not checked, so hiding on loss goes ahead whenever no preview or video share
	/// is active.
	/// </summary>
	private void onTrackingLost() {
		
		if(video_Sharing || previewIsVisible)
			return;
		
		videoCaptureButton.SetActive(false);
		screenshotButton.SetActive(false);
	}
	
	/// <summary>
	/// Turns back on the UI cameras that ButtonAction_PhotoCamera disabled before the capture, then
	/// swaps the capture buttons for the share button.
	/// </summary>
	private void onPreviewShown() {
		previewIsVisible = true;

		foreach(var _camera in UI_Camera)
			_camera.enabled = true;

		set_CaptureButtonTo(false);

		Debug.LogWarning("Showing Share Icon");
		shareButton.SetActive(true);
	}
	
	/// <summary>
	/// Capture buttons return only if tracking is present now and the UI is not forced hidden;
	/// otherwise they wait for the next gained event.
	/// </summary>
	private void onPreviewClosed() {
		previewIsVisible = false;
		
		if (PointCloudBehaviour.HasTracking() && !forceHideUI)
			set_CaptureButtonTo(true);
		
		shareButton.SetActive(false);
		// Clearing video_Sharing here is the only way the video mode set by onVideoStarted ends.
		video_Sharing = false;
	}
 
    private void onSharingSuccess(string _t)
    {
        Debug.Log("Action Success : " + _t);
    }
 
    private void onSharingFailed(string _t)
    {
        Debug.Log("Action Failed : " + _t);
    }
	
	private void onVideoStarted() {
		video_Sharing = true;
	}

	#endregion

	/// <summary>
	/// Shares the recorded video if a recording started since the last preview close, otherwise the
	/// photo path; both use the same caption.
	/// </summary>
	private void Start_SharingProcess() {
		if(!video_Sharing)
			NativeSharing.Instance.Share_Picture_WithCaption_AndTitle(PhotoCamera.Instance.photoPath, shareText, string.Empty);
		else {
			Debug.Log(ScreenRecorder.instance.videoFileName);
			NativeSharing.Instance.Share_Video_WithCaption_AndTitle(ScreenRecorder.instance.videoFileName, shareText, " ");
		}
	}

	private void set_CaptureButtonTo(bool _val) {
		videoCaptureButton.SetActive(_val);
		screenshotButton.SetActive(_val);
	}

	#region BUTTON ACTIONS

	/// <summary>
	/// Does nothing in video mode. With a preview open it closes the preview. Otherwise it hides
	/// the capture buttons and UI cameras before TakePhoto, and onPreviewShown restores the
	/// cameras.
	/// </summary>
	public void ButtonAction_PhotoCamera() {

		if(video_Sharing)
			return;

		if(previewIsVisible)
			PreviewDisplay.Instance.ClosePreview();
		else {
			set_CaptureButtonTo(false);
			foreach(var _camera in UI_Camera)
				_camera.enabled = false;
			PhotoCamera.Instance.TakePhoto();
		}

	}

	public void ButtonAction_SocialShare() {
		Start_SharingProcess();
	}

	public void ShareApp() {
		string link = string.Empty;
		NativeSharing.Instance.Share_With_Text((French_Settings.is_French) ? shareAppTextFrench : shareAppText, link);
	}

	public void Show_SharingIcon() {
		Debug.LogWarning("Showing Share Icon");
		shareButton.SetActive(true);
	}
	#endregion
}
