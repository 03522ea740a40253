/*
 * Drives the on-screen steps of a ground-placement flow: an instruction label and buttons move
 * from scanning, to SLAM point collection, to adjusting a guide model with drag, pinch and two
 * rotation sliders, to a locked state. ShowSlamUI starts SLAM and clears hasLocked. The next
 * OnGainedTracking then calls ShowLockUI, which on its first run finds the scene objects by name
 * and wires the sliders to them. LockExperience freezes dragging and rotation and enables the root
 * distance monitor. Button_Reset unlocks, restores positions and sliders, and returns to the first
 * prompt.
 */
using UnityEngine;

public class UI_GroundManager : UI_ExperienceRoot {

	[SerializeField] private UILabel labl_Text;

	[SerializeField] private GameObject guide_UI;
	[SerializeField] private GameObject guide_Arrows;

	#region INTERFACE
	[SerializeField] private GameObject _tutorialButton;
	[SerializeField] private GameObject _printButton;

	[SerializeField] private GameObject reset_Button;
	[SerializeField] private GameObject start_Button;
	[SerializeField] private GameObject lock_Button;

	/// <summary>
	/// Both sliders stay null until ShowLockUI first runs, which is why Button_Reset checks slider
	/// before touching either of them.
	/// </summary>
	private UISlider slider;
	[SerializeField] private GameObject rotationSlider;

	private UISlider sliderVertical;
	[SerializeField] private GameObject rotationVerticalSlider;
	#endregion

	//PRIVATE MANIPULATION VAR
	private DistanceMonitor rootMonitor;
	/// <summary>
	/// Looked up in ShowLockUI, so they are null before it; LockExperience uses rootMonitor
	/// unguarded and so needs ShowLockUI to have run first.
	/// </summary>
	private DistanceMonitor modelMonitor;

	/// <summary>
	/// carGuide also marks that the name lookups in ShowLockUI are done; position, rotation,
	/// rotationVertical and scale are all filled in the same block, so a non-null carGuide means
	/// they were looked up too.
	/// </summary>
	private GameObject carGuide;
	private GameObject position;
	private GameObject rotation;
	private GameObject rotationVertical;
	private GameObject scale;

	//FLAGS
	private bool hasLocked;

	#region INTERACTION TRANSLATION
	/// <summary>
	/// Each step has an English and a French text; the inherited is_French picks which one the
	/// label shows.
	/// </summary>
	private readonly string text_step1 = "SCAN THE GROUND BESIDE YOUR LORVITRA 3";
	private readonly string fr_text_step1 = "FR - SCAN THE GROUND BESIDE YOUR LORVITRA 3";
	private readonly string text_step2 = "SLOWLY MOVE DEVICE SIDE TO SIDE";
	private readonly string fr_text_step2 = "FR - SLOWLY MOVE DEVICE SIDE TO SIDE";
	private readonly string text_step3 = "DRAG AND PINCH THE GUIDE TO MATCH YOUR LORVITRA 3 THEN PRESS LOCK";
	private readonly string fr_text_step3 = "FR -DRAG AND PINCH THE GUIDE TO MATCH YOUR LORVITRA 3 THEN PRESS LOCK";
	#endregion


	public override void Activate_UI() {
		base.Activate_UI();
		_tutorialButton.SetActive(true);
		_printButton.SetActive(false);
		labl_Text.text = is_French ? fr_text_step1 : text_step1;
		reset_Button.SetActive(true);
		// The shared UI stays hidden through scanning and adjusting until LockExperience sets
		// forceHideUI back to false.
		Share_Manager.Instance.forceHideUI = true;
	}

	//ACTION BUTTON METHODS AKA METHODS ATTACHED TO THE BUTTON CLICK EVENT DISPATCHER
	public override void Button_Tutorial() {
		// Sends a release (OnPress with false) to the print button, so pressing the tutorial
		// button acts as a tap on print.
		_printButton.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	public void Button_Reset() {

		//DON'T DO ANYTHING IF THE PRINT AD IS DISPLAYING
		if(PreviewDisplay.previewVisible) return;

		//BACKUP YOUR STATE FIRST
		UnlockExperience();
		// Set after UnlockExperience so that, until ShowSlamUI clears it, a tracking gain goes to
		// the base handler instead of reopening the lock UI.
		hasLocked = true;

		//BACK TO THE BEGINNING AND RESET THE ACTIVE TARGET
		labl_Text.text = is_French ? fr_text_step1 : text_step1;

		guide_UI.SetActive(true);
		guide_Arrows.SetActive(false);
		start_Button.SetActive(true);
		lock_Button.SetActive(false);

		rotationSlider.SetActive(false);
		rotationVerticalSlider.SetActive(false);

		// SLAM is reset while the prompt is back at step one, so points must be collected again
		// after Start.
		PointCloudBehaviour.ResetSlam();
		Share_Manager.Instance.forceHideUI = true;

		// Both monitors are restarted and then disabled; LockExperience later re-enables only
		// rootMonitor.
		if(rootMonitor != null && modelMonitor != null) {
			rootMonitor.Restart();
			rootMonitor.enabled = false;

			modelMonitor.Restart();
			modelMonitor.enabled = false;
		}

		// The values match those ShowLockUI first sets: 0 for the horizontal slider and 0.5, the
		// middle, for the vertical one. The rotate objects are told to reset so the model matches
		// the sliders.
		if(slider != null) {
			slider.sliderValue = 0f;
			sliderVertical.sliderValue = 0.5f;

			rotation.SendMessage("ResetRotation", SendMessageOptions.DontRequireReceiver);
			rotationVertical.SendMessage("ResetRotation", SendMessageOptions.DontRequireReceiver);
		}
	}

	//UI RELATED METHODS => THEY CHANGE THE INTERFACE
	public void ShowSlamUI() {
		PointCloudBehaviour.StartSlam();
		labl_Text.text = is_French ? fr_text_step2 : text_step2;

		guide_Arrows.SetActive(true);

		PointCloudBehaviour.drawPoints = true;

		// Clearing the flag makes the next OnGainedTracking open the lock UI.
		hasLocked = false;
	}

	public void ShowLockUI() {
		hasLocked = false;

		//FOR UI STATE NOT INTERFERING WITH THE ORIGINAL STATE
		if(carGuide == null) {

			// GameObject.Find returns only active objects, so these must be active in the scene
			// the first time this block runs.
			position = GameObject.Find("Position");
			rotation = GameObject.Find("Rotate");
			rotationVertical = GameObject.Find("RotateVertical");
			scale = GameObject.Find("Zoom");

			//FIX MISAALLIGNED MODEL
			slider = rotationSlider.GetComponent<UISlider>();
			// eventReceiver routes slider changes to the rotate objects.
			slider.eventReceiver = rotation;
			slider.sliderValue = 0f;

			sliderVertical = rotationVerticalSlider.GetComponent<UISlider>();
			sliderVertical.eventReceiver = rotationVertical;
			sliderVertical.sliderValue = 0.5f;

			carGuide = GameObject.Find("Model");

			modelMonitor = carGuide.GetComponent<DistanceMonitor>();
			rootMonitor = GameObject.Find("PointCloudSceneRoot").GetComponent<DistanceMonitor>();
		}

		guide_Arrows.SetActive(false);
		labl_Text.text = is_French ? fr_text_step3 : text_step3;
		lock_Button.SetActive(true);
	
		rotationSlider.SetActive(true);
		rotationVerticalSlider.SetActive(true);

		guide_UI.SetActive(false);
		PointCloudBehaviour.drawPoints = false;
	}

	public void LockExperience() {
		hasLocked = true;

		DragToMove.locked = true;
		RotateObject.locked = true;
		// Pinch steps drop from 0.05 while unlocked to 0.015 once locked, so zoom changes more
		// finely after locking.
		PinchToZoom.zoomDelta = 0.015f;

		// Only the root monitor is enabled; the model monitor stays off as Button_Reset left it.
		rootMonitor.enabled = true;
		carGuide.SendMessage("EnableModel");

		rotationSlider.SetActive(false);
		rotationVerticalSlider.SetActive(false);
		labl_Text.text = string.Empty;
		Share_Manager.Instance.forceHideUI = false;

		// topBar_UI comes from the base class; the top bar shows only once the experience is
		// locked.
		foreach(GameObject G in topBar_UI) G.SetActive(true);
	}

	public void UnlockExperience() {
		DragToMove.locked = false;
		RotateObject.locked = false;
		PinchToZoom.zoomDelta = 0.05f;

		// Before ShowLockUI runs these references are null, so there is nothing to reset.
		if(carGuide != null) {
			position.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
			rotation.SendMessage("ResetRotation", SendMessageOptions.DontRequireReceiver);
			scale.SendMessage("ResetScale", SendMessageOptions.DontRequireReceiver);
				
			carGuide.SendMessage("EnableGuide");
		}
	}

	/// <summary>
	/// Before a lock, each tracking gain reopens the adjust step; after a lock it goes to the base
	/// class.
	/// </summary>
	public override void OnGainedTracking() {
		if(hasLocked) base.OnGainedTracking();
		else ShowLockUI();
	}
}
