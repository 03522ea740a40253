/*
 * Runs a guided placement flow: hold the device level (gyroscope arrows), press Start to begin
 * SLAM, then, on tracking gain, adjust the guide model and press Lock. Update reads gravity each
 * frame, colours and offsets the arrows, and broadcasts OnDeviceBecameLevel or
 * OnDeviceBecameUnlevel on each transition; this class's own handlers receive these and show or
 * hide the Start button. hasStarted and hasLocked gate those handlers, the tracking callbacks and
 * the lost-tracking popup, and UI_ResetSlam returns everything to the first step. It overrides
 * UI_ExperienceRoot's activation, tracking and preview callbacks.
 */
using UnityEngine;

public class UI_BrokenPCManager : UI_ExperienceRoot {

	#region VARIABLES

	[SerializeField] private GameObject btn_Guide;

	[SerializeField] private GameObject btn_Start;
	[SerializeField] private GameObject lock_Button;
	[SerializeField] private GameObject anim_Guide;

	[SerializeField] private UILabel labl_Text;
	[SerializeField] private GameObject btn_Reset;
	[SerializeField] private UI_PopUpManager _PopUp_Controller;
	[SerializeField] private UISprite spriteGuide;

	/// <summary>
	/// Static, so the dismissed state survives reloading this UI. Level events and lost-tracking
	/// hints read UI_PointCloudManager's flag, which the tutorial sets, and stay silent until it is set.
	/// </summary>
	[HideInInspector]
	public static bool has_TutorialBeenDismissed = false;
	
	/// <summary>
	/// Record which guide element was visible when a preview opened, so OnPreviewDismissed can
	/// restore it when there is no tracking.
	/// </summary>
	private bool was_Present_Guide;
	private bool was_Present_Anim;
	/// <summary>
	/// Set by UI_StartSlam and cleared by UI_ResetSlam; while true, level changes no longer touch
	/// the label or the Start button.
	/// </summary>
	private bool hasStarted;
	/// <summary>
	/// True only between LockExperience and the next ShowLockUI; it decides whether a tracking gain
	/// resumes the experience or shows the lock step.
	/// </summary>
	private bool hasLocked;

	/// <summary>
	/// Stays null until the first ShowLockUI looks it up, and UI_ResetSlam checks for that.
	/// </summary>
	private UISlider sliderVertical;
	[SerializeField] private GameObject rotationVerticalSlider;
	
	/// <summary>
	/// Found by name on the first ShowLockUI; UnlockExperience skips the model resets while this is
	/// still null.
	/// </summary>
	private GameObject carGuide;
	private GameObject position;
	private GameObject rotationVertical;
	private GameObject scale;

	public AudioClip positiveClip;

	[SerializeField] private GameObject UI_GyroGroup;

	[SerializeField] private GameObject left_Arrow;
	[SerializeField] private GameObject right_Arrow;

	private UIAnchor leftAnchor;
	private UIAnchor rightAnchor;

	private UISprite leftSprite;
	private UISprite rightSprite;

	private Vector3 _CurrentValue;

	private bool gyroAvailable;
	private Gyroscope gyro;

	/// <summary>
	/// Edge flag, so each level or unlevel message goes out once per transition and not every
	/// frame.
	/// </summary>
	private bool becameLevel, lostLevel;

	private readonly string text_step1 = "LINE UP WITH REAR DRIVER'S SIDE WHEEL & STAY LEVEL";
	private readonly string text_step2 = "MOVE DEVICE TOWARD VEHICLE";
	private readonly string text_step3 = "DRAG AND PINCH THE GUIDE TO MATCH YOUR LORVITRA 3 THEN PRESS LOCK";

	private readonly string fr_text_step1 = "FR - LINE UP WITH REAR DRIVER'S SIDE WHEEL & STAY LEVEL";
	private readonly string fr_text_step2 = "FR - MOVE DEVICE TOWARD VEHICLE";
	private readonly string fr_text_step3 = "FR -DRAG AND PINCH THE GUIDE TO MATCH YOUR LORVITRA 3 THEN PRESS LOCK";

	/// <summary>
	/// Gravity reference in device space: Update counts the device as level when gyro.gravity is
	/// close to this on x and z.
	/// </summary>
	private Vector3 down = Vector3.down;

	#endregion

	#region Unity_Methods

	/// <summary>
	/// After the base activation (listeners, tutorial, camera root), shows step one with the guide
	/// button visible and the animation hidden.
	/// </summary>
	public override void Activate_UI() {
		base.Activate_UI();

		_PopUp_Controller.Close_DisplayedPopUp();

		Init_GyroUI();

		was_Present_Guide = true;
		btn_Guide.SetActive(true);
		anim_Guide.SetActive(false);
		btn_Reset.SetActive(true);

		labl_Text.text = (French_Settings.is_French) ? fr_text_step1 : text_step1;
	} 

	/// <summary>
	/// Step two: starts SLAM with point drawing and replaces the guide button with the guide
	/// animation.
	/// </summary>
	public void UI_StartSlam() {
		PointCloudBehaviour.StartSlam();
		PointCloudBehaviour.drawPoints = true;
		hasStarted = true;
		hasLocked = false;

		btn_Guide.SetActive(false);
		anim_Guide.SetActive(true);

		labl_Text.text = (French_Settings.is_French) ? fr_text_step2 : text_step2;
	}

	/// <summary>
	/// Returns to step one. It resets SLAM, shows the camera root, hides the top bar and unlocks
	/// the model. It also forces the capture buttons hidden until LockExperience clears
	/// forceHideUI.
	/// </summary>
	public void UI_ResetSlam() {

		Debug.Log("Deactivate the Pop Up if any");
		if(UI_PopUpManager.display)
			_PopUp_Controller.Close_DisplayedPopUp();

		PointCloudBehaviour.ResetSlam();
		_camera_Root.SetActive(true);

		foreach(var _g in topBar_UI){
			_g.SetActive(false);
		}

		hasStarted = false;

		UnlockExperience();

		Debug.Log("Reactivate UI");

		spriteGuide.color = Color.white;

		btn_Guide.SetActive(true);
		anim_Guide.SetActive(false);

		btn_Start.SetActive(true);
		lock_Button.SetActive(false);

		Share_Manager.Instance.forceHideUI = true;

		// Runs only once ShowLockUI has looked up the slider; it recentres the slider and resets
		// the vertical rotation.
		if(sliderVertical != null){
			sliderVertical.sliderValue = 0.5f;
			rotationVertical.SendMessage("ResetRotation", SendMessageOptions.DontRequireReceiver);
			rotationVerticalSlider.SetActive(false);
		}

		labl_Text.text = (French_Settings.is_French) ? fr_text_step1 : text_step1;

		Debug.Log("Reactivate the Gyro");
		UI_GyroGroup.SetActive(true);
	}

	/// <summary>
	/// Reached from OnGainedTracking while not locked; it shows the adjustment step with the lock
	/// button and the vertical slider.
	/// </summary>
	public void ShowLockUI() {
		hasLocked = false;

		// The name lookups run once, keyed on carGuide; the slider starts centred at 0.5 and sends
		// its events to the RotateVertical object.
		if(carGuide == null){
			position = GameObject.Find("Position");
			rotationVertical = GameObject.Find("RotateVertical");
			scale = GameObject.Find("Scale");

			sliderVertical = rotationVerticalSlider.GetComponent<UISlider>();
			sliderVertical.eventReceiver = rotationVertical;
			sliderVertical.sliderValue = 0.5f;

			carGuide = GameObject.Find("Model");
		}
		Share_Manager.Instance.forceHideUI = true;

		anim_Guide.SetActive(false);

		labl_Text.text = (is_French) ? fr_text_step3 : text_step3;

		lock_Button.SetActive(true);
		rotationVerticalSlider.SetActive(true);

		btn_Start.SetActive(false);
		UI_GyroGroup.SetActive(false);
		btn_Guide.SetActive(false);
		anim_Guide.SetActive(false);

		PointCloudBehaviour.drawPoints = false;
	}

	/// <summary>
	/// Expects ShowLockUI to have run, since carGuide must be set. It freezes drag and rotate,
	/// lowers the pinch step from 0.05 to 0.015, and switches the model from guide to full. It then
	/// allows the capture buttons and the top bar again.
	/// </summary>
	public  void LockExperience() {
		hasLocked = true;

		DragInScreenSpace.locked = true;
		RotateObject.locked = true;
		PinchToZoom.zoomDelta = 0.015f;

		carGuide.SendMessage("EnableModel");
		rotationVerticalSlider.SetActive(false);

		labl_Text.text = string.Empty;

		Share_Manager.Instance.forceHideUI = false;
		foreach(var _g in topBar_UI){
			_g.SetActive(true);
		}
	}

	/// <summary>
	/// Reverses the lock. It resets position and scale and restores the guide model only once the
	/// lookups exist.
	/// </summary>
	public void UnlockExperience() {
		DragInScreenSpace.locked = false;
		RotateObject.locked = false;
		PinchToZoom.zoomDelta = 0.05f;

		if(carGuide != null){
			position.SendMessage("ResetPosition",SendMessageOptions.DontRequireReceiver);
			scale.SendMessage("ResetScale",SendMessageOptions.DontRequireReceiver);
			carGuide.SendMessage("EnableGuide");
		}
	}

	/// <summary>
	/// When locked, the base handler hides the camera root and shows the top bar, and any popup
	/// closes; otherwise the gain starts the lock step. In both cases a pending lost-tracking hint
	/// is cancelled.
	/// </summary>
	public override void OnGainedTracking () {
		if(hasLocked){
			base.OnGainedTracking();
			_PopUp_Controller.Close_DisplayedPopUp();
		}
		else
			ShowLockUI();

		CancelInvoke("ShowLostTracking");
	}

	/// <summary>
	/// The hint is delayed 5 seconds so a quick regain can cancel it. The base guide behaviour is
	/// not run here.
	/// </summary>
	public override void OnLostTracking () {
		Invoke("ShowLostTracking", 5f);
	}

	/// <summary>
	/// Shows the hint only if the tutorial flag is set, SLAM has started, the model is locked and
	/// no photo preview is visible.
	/// </summary>
	private void ShowLostTracking() {
		if(UI_PointCloudManager.has_TutorialBeenDismissed && hasStarted && !PreviewDisplay.previewVisible && hasLocked)
			_PopUp_Controller.Show_LostTrackingInstructions();
	}

	/// <summary>
	/// Only sets the remembered flags; OnPreviewDismissed clears them.
	/// </summary>
	public override void OnPreviewShown () {
		base.OnPreviewShown ();

		if(btn_Guide.activeInHierarchy)
			was_Present_Guide = true;

		if(anim_Guide.activeInHierarchy)
			was_Present_Anim = true;
	}

	/// <summary>
	/// With tracking, both guide elements stay hidden; without it, their remembered visibility
	/// returns. Either way the memory is cleared.
	/// </summary>
	public override void OnPreviewDismissed () {
		base.OnPreviewDismissed ();
		Debug.Log(was_Present_Anim + " " + was_Present_Guide + " HAS TRACKING: " + PointCloudBehaviour.HasTracking());
		if(PointCloudBehaviour.HasTracking()){
			was_Present_Anim = false;
			was_Present_Guide = false;
			btn_Guide.SetActive(false);
			anim_Guide.SetActive(false);
		}
		else{
			btn_Guide.SetActive(was_Present_Guide);
			anim_Guide.SetActive(was_Present_Anim);

			was_Present_Anim = false;
			was_Present_Guide = false;
		}
	}

	/// <summary>
	/// Resetting becameLevel makes the first level reading broadcast again. Without a gyroscope the
	/// arrow group hides and Update returns at once, so no level messages are sent.
	/// </summary>
	private void Init_GyroUI(){
		becameLevel = false;
		gyroAvailable = SystemInfo.supportsGyroscope;

		if(gyroAvailable){
			Input.ResetInputAxes();
			gyro = Input.gyro;
			gyro.enabled = true;

			leftSprite = left_Arrow.transform.GetComponent<UISprite>();
			rightSprite = right_Arrow.transform.GetComponent<UISprite>();

			leftAnchor = left_Arrow.transform.GetComponent<UIAnchor>();
			rightAnchor = right_Arrow.transform.GetComponent<UIAnchor>();

			UI_GyroGroup.SetActive(true);

		}
		else
			UI_GyroGroup.SetActive(false);
	}

	private void Update() {
		if(!gyroAvailable)
			return;

		// Example: gravity (0.05, -1, -0.3) gives delta (-0.05, 0, 0.3). The left arrow moves by y
		// 0.15 and is coloured at abs_Clamp(0.9), mostly red. The z of 0.3 exceeds 0.2, so the
		// device is not level.
		Vector3 accelerationDelta = down - gyro.gravity;

		float zPos = accelerationDelta.z;
		float xPos = accelerationDelta.x;

		leftAnchor.relativeOffset.y = zPos / 2f;
		rightAnchor.relativeOffset.x = xPos / 2f;

		leftSprite.color = Color.Lerp(Color.green, Color.red, abs_Clamp(3*zPos));
		rightSprite.color = Color.Lerp(Color.green, Color.red, abs_Clamp(3*xPos));

		// The z tolerance (0.2) is wider than the x tolerance (0.1). A transition before
		// UI_PointCloudManager's tutorial flag is set still flips becameLevel, so that message is
		// not sent later.
		if(Mathf.Abs(zPos) < 0.2f && Mathf.Abs(xPos) < 0.1f){
			if(!becameLevel){
				becameLevel = true;
				if(UI_PointCloudManager.has_TutorialBeenDismissed)
					gameObject.BroadcastMessage("OnDeviceBecameLevel", SendMessageOptions.DontRequireReceiver);
			}
		}
		else{
			if(becameLevel){
				becameLevel = false;
				if(UI_PointCloudManager.has_TutorialBeenDismissed)
					gameObject.BroadcastMessage("OnDeviceBecameUnlevel", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Absolute value capped at 1: 0.6 gives 0.6, -2 gives 1, 1.5 gives 1.
	/// </summary>
	private float abs_Clamp(float _val) {
		if(_val > 0)
			return ( _val > 1) ? 1f : _val; 
		return ( _val < -1) ? 1f : -_val; 
	}

	/// <summary>
	/// Receives Update's broadcast. Before SLAM starts, it shows the Start button and plays
	/// positiveClip through the object's audio source.
	/// </summary>
	private void OnDeviceBecameLevel(){
		if(hasStarted)
			return;
		labl_Text.text = "YOU ARE LEVEL. PRESS START.";

		audio.PlayOneShot(positiveClip);
		btn_Start.SetActive(true);
	}

	private void OnDeviceBecameUnlevel(){
		if(hasStarted)
			return;
		labl_Text.text = (is_French) ? fr_text_step1 : text_step1;
		btn_Start.SetActive(false);
	}

	#endregion
}
