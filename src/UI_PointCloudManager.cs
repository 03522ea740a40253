/*
 * Runs a point-cloud placement flow gated by how level the device is. Update compares the
 * gyroscope's gravity with straight down, moves and colours two arrows, and on crossing the level
 * threshold broadcasts OnDeviceBecameLevel or OnDeviceBecameUnlevel, which show or hide Start
 * until the flow begins. UI_StartSlam begins SLAM. The first tracking gain before a lock opens the
 * adjust UI through ShowLockUI, and LockExperience freezes the guide and shows the top bar.
 * UI_ResetSlam returns to the level step. The preview handlers save and restore which guide was
 * visible, and lost-tracking popups need the tutorial dismissed and Start pressed.
 */
using UnityEngine;

public class UI_PointCloudManager : UI_ExperienceRoot {

	#region INTERFACE
	//GENERAL
	[SerializeField] private GameObject btn_Guide;
	[SerializeField] private GameObject btn_Start;
	[SerializeField] private GameObject lock_Button;
	[SerializeField] private GameObject udt_Scan_Button;

	//ANIMATION
	[SerializeField] private GameObject anim_Guide;

	//TEXT
	[SerializeField] private UILabel labl_Text;

	//BUTTONS
	[SerializeField] private GameObject btn_Reset;

	//POP_UP
	[SerializeField] private UI_PopUpManager _PopUp_Controller;

	//GUIDE SPRITE
	[SerializeField] private UISprite spriteGuide;

	//MEMORY LOCAL FLAG
	private bool was_Present_Guide;
	/// <summary>
	/// Record which guide was on screen when a preview opened, so OnPreviewDismissed can restore
	/// it; both are cleared after each dismissal.
	/// </summary>
	private bool was_Present_Anim;
	#endregion

	//FLAGS
	private bool hasStarted;
	/// <summary>
	/// hasStarted stops the level handlers from changing the prompt once SLAM runs; hasLocked
	/// decides where tracking gains go.
	/// </summary>
	private bool hasLocked;

	/// <summary>
	/// Static, so it is shared by all instances; UI_Tutorial_Manager.Close_Tutorial sets it to
	/// true.
	/// </summary>
	[HideInInspector]
	static public bool has_TutorialBeenDismissed = false;

	#region CAR MODEL MANIPULATION
	//PRIVATE MANIPULATION VAR
	private UISlider sliderVertical;
	[SerializeField] private GameObject rotationVerticalSlider;

	//PRIVATE MANIPULATION VAR
	private GameObject carGuide;
	private GameObject position;
	private GameObject rotationVertical;
	private GameObject scale;

	#endregion

	#region SOUND
	public AudioClip positiveClip;
	#endregion
	
	#region GYRO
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
	/// The gravity reading counted as level; the difference from it drives the arrows and the level
	/// test in Update.
	/// </summary>
	private readonly Vector3 down = Vector3.down;

	//POSITION FLAGS
	private bool becameLevel;
	/// <summary>
	/// becameLevel is an edge flag, so each level or unlevel message is broadcast once per
	/// crossing, not every frame.
	/// </summary>
	private bool lostLevel;
	#endregion

	//INTERLOCUTORS
	#region INTERACTION TRANSLATION
	private readonly string text_Instruction1 = "YOU ARE LEVEL. PRESS START.";
	private readonly string fr_text_Instruction1 = "APPUYEZ SUR COMMENCER.";
	private readonly string text_step1 = "LINE UP WITH REAR DRIVER'S SIDE WHEEL & STAY LEVEL";
	private readonly string fr_text_step1 = "ALIGNEZ-VOUS AVEC LA ROUE ARRIÈRE DU CÔTÉ CONDUCTEUR ET RESTEZ BIEN À NIVEAU";
	private readonly string text_step2 = "MOVE DEVICE TOWARD VEHICLE";
	private readonly string fr_text_step2 = "APPROCHEZ L'APPAREIL DU VÉHICULE";
	private readonly string text_step3 = "DRAG AND PINCH THE GUIDE TO MATCH YOUR LORVITRA 3 THEN PRESS LOCK";
	private readonly string fr_text_step3 = "DÉPLACEZ ET PINCEZ LE GUIDE POUR LE FAIRE CORRESPONDRE À VOTRE LORVITRA3, PUIS APPUYER SUR VERROUILLER";
	#endregion

	public override void Activate_UI() {	
		base.Activate_UI();
		//DEAL WITH POP_UPS
		_PopUp_Controller.Close_DisplayedPopUp();

		udt_Scan_Button.SetActive(false);
		
		// Sets up the gyroscope and arrows; Update does nothing if the device has no gyroscope.
		Init_GyroUI();

		was_Present_Guide = true;
		btn_Guide.SetActive(true);
		
		anim_Guide.SetActive(false);

		btn_Reset.SetActive(true);

		labl_Text.text = French_Settings.is_French ? fr_text_step1 : text_step1;
	}
	
	//UI RELATED METHODS => THEY CHANGE THE INTERFACE
	public void UI_StartSlam() {
		PointCloudBehaviour.StartSlam();
		PointCloudBehaviour.drawPoints = true;
		hasStarted = true;
		hasLocked = false;
		btn_Guide.SetActive(false);
		anim_Guide.SetActive(true);
		labl_Text.text = French_Settings.is_French ? fr_text_step2 : text_step2;
	}

	public void UI_ResetSlam() {

		Debug.Log("Deactivate the Pop Up if any");
		PointCloudBehaviour.ResetSlam();
		_PopUp_Controller.Close_DisplayedPopUp();
		// _camera_Root is inherited.
		_camera_Root.SetActive(true);

		foreach(GameObject G in topBar_UI) G.SetActive(false);

		hasStarted = false;
		UnlockExperience();
		// Alerts are cleared here and switched to repeating in LockExperience.
		DistanceMonitor.ClearAlerts();

		//REACTIVATES THE CONTROLS
		Debug.Log("Reactivate UI");
		spriteGuide.color = Color.white;
		btn_Guide.SetActive(true);

		Debug.LogWarning("BTN GUIDE: " + btn_Guide.activeSelf);
		anim_Guide.SetActive(false);

		rotationVerticalSlider.SetActive(false);
		lock_Button.SetActive(false);

		UI_GyroGroup.SetActive(true);
		// Cleared so the next level reading in Update broadcasts OnDeviceBecameLevel again and
		// Start reappears.
		becameLevel = false;

		// sliderVertical is null until ShowLockUI first runs; 0.5 is the slider's middle.
		if(sliderVertical != null) {
			sliderVertical.sliderValue = 0.5f;
			rotationVertical.SendMessage("ResetRotation", SendMessageOptions.DontRequireReceiver);
		}

		labl_Text.text = French_Settings.is_French ? fr_text_step1 : text_step1;
		Debug.LogWarning("BTN GUIDE: " + btn_Guide.activeSelf);
	}
		
	public override void OnGainedTracking() {
		if(hasLocked) base.OnGainedTracking();
		else ShowLockUI();
		// Once tracking returns, any popup is closed and a pending Invoke named ShowLostTracking
		// is cancelled.
		_PopUp_Controller.Close_DisplayedPopUp();
		CancelInvoke("ShowLostTracking");
	}
	
	/// <summary>
	/// The lost-tracking popup needs all three conditions checked below.
	/// </summary>
	public override void OnLostTracking() {
		//ONLY AVAILABLE IF YOU'VE ALREADY SEEN THE TUTORIAL
		//ONLY AVAILABLE IF YOU'VE PRESSED START
		//ONLY AVAILABLE IF YOU'RE NOT SEEING THE PRINT AD
		if(has_TutorialBeenDismissed && hasStarted && !PreviewDisplay.previewVisible) {
			_PopUp_Controller.Show_LostTrackingInstructions();
			Debug.Log("SHOW INST POPUP");
		}
	}
		
	public void ShowLockUI() {
		hasLocked = false;

		//FOR UI STATE NOT INTERFERING WITH THE ORIGINAL STATE
		if(carGuide == null) {
			position = GameObject.Find("Position");
			rotationVertical = GameObject.Find("RotateVertical");
			scale = GameObject.Find("Scale");

			sliderVertical = rotationVerticalSlider.GetComponent<UISlider>();
			sliderVertical.eventReceiver = rotationVertical;
			sliderVertical.sliderValue = 0.5f;

			carGuide = GameObject.Find("Model");
		}
		
		// The shared UI stays hidden while the guide is adjusted, until LockExperience sets the
		// flag back to false.
		Share_Manager.Instance.forceHideUI = true;

		anim_Guide.SetActive(false);
		labl_Text.text = is_French ? fr_text_step3 : text_step3;
		lock_Button.SetActive(true);

		rotationVerticalSlider.SetActive(true);

		btn_Start.SetActive(false);
		UI_GyroGroup.SetActive(false);
		
		btn_Guide.SetActive(false);
			anim_Guide.SetActive(false);
		
		PointCloudBehaviour.drawPoints = false;
	}

	public void LockExperience() {
		hasLocked = true;

		// Locking freezes drag and rotation and drops pinch steps from 0.05 to 0.015.
		DragInScreenSpace.locked = true;
		RotateObject.locked = true;
		PinchToZoom.zoomDelta = 0.015f;
		
		carGuide.SendMessage("EnableModel");

		rotationVerticalSlider.SetActive(false);

		labl_Text.text = string.Empty;
		Share_Manager.Instance.forceHideUI = false;

		//SHOW THE BAR
		DistanceMonitor.SwitchToRepeatingAlert();
		// The distance alert becomes repeating and the inherited top bar shows only after locking.
		foreach(GameObject G in topBar_UI) G.SetActive(true);
	}

	public void UnlockExperience() {
		DragInScreenSpace.locked = false;
		RotateObject.locked = false;
		PinchToZoom.zoomDelta = 0.05f;
		
		if(carGuide != null) {
			position.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
			scale.SendMessage("ResetScale", SendMessageOptions.DontRequireReceiver);
			carGuide.SendMessage("EnableGuide");
		}
	}

	public override void OnPreviewShown() {
		base.OnPreviewShown();

		// Flags are only raised here; Activate_UI also raises was_Present_Guide.
		if(btn_Guide.activeInHierarchy) was_Present_Guide = true;
		if(anim_Guide.activeInHierarchy) was_Present_Anim = true;
	}

	public override void OnPreviewDismissed() {

		base.OnPreviewDismissed();
		Debug.Log(was_Present_Anim + " " + was_Present_Guide + " " + PointCloudBehaviour.HasTracking());
		// With tracking, both guides stay hidden because the model is already placed.
		if(PointCloudBehaviour.HasTracking()) {
			was_Present_Anim = false;
			was_Present_Guide = false;

			btn_Guide.SetActive(false);
			anim_Guide.SetActive(false);
			return;
		}

		btn_Guide.SetActive(was_Present_Guide);
		anim_Guide.SetActive(was_Present_Anim);

		was_Present_Anim = false;
		was_Present_Guide = false;
	}

	#region GYRO LOGIC
	private void Init_GyroUI() {
		becameLevel = false;
		// Without a gyroscope the arrow group is hidden and the level messages never fire.
		gyroAvailable = SystemInfo.supportsGyroscope;
		
		if(gyroAvailable) {
			
			//Reset any potential drift ...
			Input.ResetInputAxes();
			
			//... and generate a new gyro device
			gyro = Input.gyro;
			// Input.gyro must be enabled before gravity returns readings.
			gyro.enabled = true;
			
			//STORE UI ELEMENTS
			
			leftSprite = left_Arrow.transform.GetComponent<UISprite>();
			rightSprite = right_Arrow.transform.GetComponent<UISprite>();
			
			leftAnchor = left_Arrow.transform.GetComponent<UIAnchor>();
			rightAnchor = right_Arrow.transform.GetComponent<UIAnchor>();

			UI_GyroGroup.SetActive(true);
		}
		else UI_GyroGroup.SetActive(false);
	}
	
	private void Update () {
		//EXIT IF DEVICE DONT SUPPORT GYRO
		if(!gyroAvailable) return;

		// Example: gravity (0.1, -0.98, -0.3) gives delta (-0.1, -0.02, 0.3). The left arrow moves
		// by 0.15 and turns 0.9 toward red. The right arrow moves by -0.05 and is 0.3 red.
		Vector3 deltaVector = down - gyro.gravity;
		float deltaVector_z = deltaVector.z;
		float deltaVector_x = deltaVector.x;

		// Each arrow moves by half the tilt on its own axis.
		leftAnchor.relativeOffset.y = deltaVector_z/2f;
		rightAnchor.relativeOffset.x = deltaVector_x/2f;

		leftSprite.color = Color.Lerp(Color.green, Color.red, abs_Clamp(3f*deltaVector_z));
		rightSprite.color = Color.Lerp(Color.green, Color.red, abs_Clamp(3f*deltaVector_x));

		// Level means tilt under 0.2 on z and under 0.1 on x; the example above fails both.
		if(Mathf.Abs(deltaVector_z) < 0.2f && Mathf.Abs(deltaVector_x)<0.1f) {
			if(!becameLevel) {
				becameLevel = true;
				gameObject.BroadcastMessage("OnDeviceBecameLevel", SendMessageOptions.DontRequireReceiver);
			}
		} else {
			if(becameLevel) {
				becameLevel = false;
				gameObject.BroadcastMessage("OnDeviceBecameUnlevel", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	//ABSTRACT Clamp (But leaving the value into the [0,1] bounds beyond the camera angle)
	private float abs_Clamp(float _val) {
		// Returns the absolute value capped at 1, the Lerp range: 0.4 gives 0.4, -0.4 gives 0.4,
		// and -2 gives 1.
		if(_val >0) {
			return _val > 1f ? 1f : _val;
		} else {
			return _val < -1f ? 1f : -_val;
		}
	}

	/// <summary>
	/// Reached through the BroadcastMessage in Update; it plays positiveClip through the
	/// component's audio source.
	/// </summary>
	private void OnDeviceBecameLevel() {
		// After Start is pressed the level prompt no longer changes.
		if(hasStarted) return;

		labl_Text.text = is_French ? fr_text_Instruction1 : text_Instruction1;
		audio.PlayOneShot(positiveClip);
		btn_Start.SetActive(true);
	}
	
	private void OnDeviceBecameUnlevel() {
		if(hasStarted) return;

		labl_Text.text = is_French ? fr_text_step1 : text_step1;
		btn_Start.SetActive(false);
	}
	#endregion
}
