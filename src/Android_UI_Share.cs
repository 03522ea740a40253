/*
 * Owns the photo capture and share buttons and keeps their visibility in line with tracking,
 * preview and a forced-hide flag set by other screens. Tracking events from PointCloudSceneRoot
 * and UDTSetUpTarget show or hide the capture button, and preview events swap it for the share
 * button. The capture button asks PhotoCamera for a photo; once it is previewed, it can be shared
 * through NativeSharing with a localized caption. previewIsVisible and forceHideUI together decide
 * whether gaining tracking may show the capture button.
 */
using UnityEngine;

public class Android_UI_Share : MonoBehaviour 
{
	#region Singleton code
	private static Android_UI_Share _instance;
	
	/// <summary>
	/// When no instance exists, the getter creates a Share_Manager object; the new component's
	/// Awake sets _instance during AddComponent, so the first access already returns it.
	/// </summary>
	public static Android_UI_Share Instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject go = new GameObject("Share_Manager");
				go.AddComponent<Android_UI_Share>();
			}
			
			return _instance;
		}
		
	}
	#endregion
	
	#region INSPECTOR

	[SerializeField]private GameObject screenshotButton;
	[SerializeField]private GameObject shareButton;
	
	/// <summary>
	/// These cameras are disabled just before a photo is taken and enabled again when the preview
	/// appears.
	/// </summary>
	[SerializeField]private Camera[] UI_Camera;

	#endregion

	//State Management
	private bool previewIsVisible;
	private bool _forceHideUI;
	private string shareText = "The Virtual Lorvitra3 AR app turns any Lorvitra3 into the new 2014 model! virtualcar.example #Gamechanger @ExampleBrand ";


	public bool forceHideUI
	{
		get{ return _forceHideUI;}
		
		// Setting true hides the capture button at once and setting false shows it, whatever the
		// tracking or preview state.
		set
		{
			_forceHideUI = value;
			
			set_CaptureButtonTo(!value);
		}
	}
	#region EventListeners
	void Awake()
	{
		_instance = this;
	}
	
	void Start () 
	{
		shareButton.SetActive(false);
		screenshotButton.SetActive(false);
		
		PointCloudSceneRoot.gained_Tracking += onTrackingGained;
		PointCloudSceneRoot.lost_Tracking += onTrackingLost;
		
		UDTSetUpTarget.gained_Tracking += onTrackingGained;
		UDTSetUpTarget.lost_Tracking += onTrackingLost;
		
		
		PreviewDisplay.previewShown += onPreviewShown;
		PreviewDisplay.previewClosed += onPreviewClosed;
		NativeSharing.SharedSuccess += onSharingSuccess;
		NativeSharing.SharedFailed += onSharingFailed;

		if(French_Settings.is_French){
			shareText ="L'app realité augmentée change n'importe quelle Lorvitra3 en Lorvitra3 2014! http://virtualcar.example #redefinirlesenjeux ";
		}
		else
		{
			shareText = "The Virtual Lorvitra3 AR app turns any Lorvitra3 into the new 2014 model! virtualcar.example #Gamechanger @ExampleBrand ";
		}
	}
	
	void OnDestroy()
	{
		PointCloudSceneRoot.gained_Tracking -= onTrackingGained;
		PointCloudSceneRoot.lost_Tracking -= onTrackingLost;
		UDTSetUpTarget.gained_Tracking -= onTrackingGained;
		UDTSetUpTarget.lost_Tracking -= onTrackingLost;
		
		PreviewDisplay.previewShown -= onPreviewShown;
		PreviewDisplay.previewClosed -= onPreviewClosed;
		
		NativeSharing.SharedSuccess -= onSharingSuccess;
		NativeSharing.SharedFailed -= onSharingFailed;
	}

	#region INITIALIZATIONS
	private void onTrackingGained()
	{
		// Gaining tracking is ignored while the preview is open or the UI is forced hidden.
		if (previewIsVisible || forceHideUI) return;

		screenshotButton.SetActive (true);
	}

	private void onTrackingLost()
	{
		// Losing tracking hides the button even under forced hide, but leaves it alone while the
		// preview is managing it.
		if (previewIsVisible) return;

		screenshotButton.SetActive (false);
	}

	private void onPreviewShown ()
	{
		previewIsVisible = true;
		foreach (var item in UI_Camera) {
			item.enabled = true;
		}
		set_CaptureButtonTo(false);
		Debug.LogWarning("Showing Share Icon");
		shareButton.SetActive(true);
	}

	private void onPreviewClosed ()
	{
		previewIsVisible = false;
		// Closing the preview brings the capture button back unless another screen is forcing it
		// hidden.
		if (!forceHideUI) set_CaptureButtonTo(true);
		shareButton.SetActive(false);
	}
	#endregion

	
	private void onSharingSuccess(string _t)
	{

		Debug.Log("Action Success : " + _t );

	}
	
	private void onSharingFailed(string _t)
	{
		
		Debug.Log("Action Failed : " + _t );
	}
	
	#endregion
	
	#region Functions
	private void Start_SharingProcess()
	{
		// Shares whatever path PhotoCamera last reported, with the caption chosen in Start and an
		// empty title.
		NativeSharing.Instance.Share_Picture_WithCaption_AndTitle(PhotoCamera.Instance.photoPath,shareText,string.Empty);
	}
	private void set_CaptureButtonTo(bool _val)
	{
		screenshotButton.SetActive(_val);
	}
	#endregion

	#region PUBLIC Functions
	public void ButtonAction_PhotoCamera()
	{
		// While a preview is open, the same button closes it instead of taking another photo.
		if( previewIsVisible )
		{
			PreviewDisplay.Instance.ClosePreview();
			return;
		}
		set_CaptureButtonTo(false);
		foreach (var item in UI_Camera) {
			item.enabled = false;
		}
		PhotoCamera.Instance.TakePhoto();
	}
	
	public void ButtonAction_SocialShare()
	{
		Start_SharingProcess();
	}

	/// <summary>
	/// Shares text only, without the photo; the English branch adds a title and the French branch
	/// leaves it empty.
	/// </summary>
	public void ShareApp()
	{
		string caption,title;
		if(French_Settings.is_French)
		{
			caption = "L'app realité augmentée change n'importe quelle Lorvitra3 en Lorvitra3 2014! http://virtualcar.example #redefinirlesenjeux";
			title = string.Empty;
		}
		else
		{
			caption = "The Virtual Lorvitra3 AR app turns any Lorvitra3 into the new 2014 model! virtualcar.example #Gamechanger @ExampleBrand";
			title = "2014 Lorvitra3 augmented reality app from Lorvitra Canada";
		}
		NativeSharing.Instance.Share_With_Text(caption,title);
	}
	public void Show_SharingIcon()
	{
		Debug.LogWarning("Showing Share Icon");
		shareButton.SetActive(true);
	}
	#endregion 
}
