/*
 * Runs a setup screen where a guide object is positioned and then locked into the full model view,
 * with a reset that starts it over. Start shows the localized instruction and tutorial, finds the
 * Position, Rotate, Zoom and Model objects by name, and hides the top bar while Android_UI_Share's
 * capture button is forced hidden. LockExperience freezes dragging and pinching, shows the top bar
 * and reset button, and lifts the forced hide; Button_Reset undoes all of this through
 * UnlockExperience. Preview and popup events both hide the rotation slider while either is open.
 */
using UnityEngine;

public class Android_UI_Gyro : MonoBehaviour 
{

	[SerializeField]private UILabel labl_Text;
	[SerializeField]private GameObject reset_Button;
	[SerializeField]private GameObject lock_Button;
	[SerializeField]private GameObject rotationSlider;
	[SerializeField]private GameObject _tutorial;
	[SerializeField]private GameObject _tutorial_FR;
	
	private GameObject carGuide,position,rotation,scale;
	
	
	[SerializeField]private GameObject[] _topbarUI;
	private bool is_French;
	private readonly string text_step = "DRAG AND PINCH THE GUIDE TO MATCH YOUR LORVITRA 3 THEN PRESS LOCK";
	private readonly string fr_text_step = "DÉPLACEZ ET PINCEZ LE GUIDE POUR LE FAIRE CORRESPONDRE À VOTRE LORVITRA3,\nPUIS APPUYER SUR VERROUILLER";

	private bool is_PreviewShown,hasLocked;



	/// <summary>
	/// Preview and popup notifications share the same two handlers, so the slider hides for either
	/// one; Disable_Listener in OnDestroy removes them so the static events stop calling into a
	/// destroyed component.
	/// </summary>
	protected void Enable_Listener()
	{
		PreviewDisplay.previewShown += OnPreviewShown;
		PreviewDisplay.previewClosed += OnPreviewDismissed;
		
		UI_PopUpManager.popup_Presented += OnPreviewShown;
		UI_PopUpManager.popup_Dismissed += OnPreviewDismissed;

	}
	protected void Disable_Listener()
	{	
		
		UI_PopUpManager.popup_Presented -= OnPreviewShown;
		UI_PopUpManager.popup_Dismissed -= OnPreviewDismissed;

		PreviewDisplay.previewShown -= OnPreviewShown;
		PreviewDisplay.previewClosed -= OnPreviewDismissed;
		
	}
	void OnDestroy()
	{
		Disable_Listener();
	}
	void Start () 
	{
		//Set up Event Listeners
		Enable_Listener();
	
		is_French = French_Settings.is_French;
		labl_Text.text = is_French ? fr_text_step : text_step;
		GameObject.Instantiate( is_French ? _tutorial_FR : _tutorial);
		reset_Button.SetActive(false);
		// Forcing the shared UI hidden also turns off the capture button, so no photo can be taken
		// until LockExperience clears the flag.
		Android_UI_Share.Instance.forceHideUI = true;
		position = GameObject.Find("Position");
		rotation = GameObject.Find("Rotate");
		scale = GameObject.Find("Zoom");
		UISlider _slider = rotationSlider.GetComponent<UISlider>();
		// The slider's events go to the Rotate object found by name just above, so that object
		// must already be in the scene when Start runs.
		_slider.eventReceiver = rotation;
		carGuide = GameObject.Find("Model");
		lock_Button.SetActive(true);
		rotationSlider.SetActive(true);
		foreach (var item in _topbarUI) {
			item.SetActive(false);
		}
	}
	

	public void Display_Tutorial()
	{
		GameObject.Instantiate(is_French ? _tutorial_FR : _tutorial);
	}
	
	void OnPreviewShown()
	{
		Debug.Log("PREVIEW SHOWN");
		rotationSlider.SetActive(false);
	}
	
	void OnPreviewDismissed()
	{
		rotationSlider.SetActive(true);
	}
	
	public void Button_Reset()
	{
		UnlockExperience();
		
		labl_Text.text = is_French ? fr_text_step : text_step;
		rotationSlider.SetActive(true);
		lock_Button.SetActive(true);
		foreach (var item in _topbarUI) {
			item.SetActive(false);
		}
		Android_UI_Share.Instance.forceHideUI = true;
		
		Debug.Log("Done reseting stuff");		
	}
	
	public void LockExperience()
	{
		hasLocked = true;
		// Only dragging and pinching are frozen on lock; rotation stays free so the slider can
		// still turn the model.
		DragToMove.locked = true;
		RotateObject.locked = false;
		PinchToZoom.locked = true;
		
		carGuide.SendMessage("EnableModel");
		lock_Button.SetActive(false);
		
		
		foreach (var item in _topbarUI)
		{
			item.SetActive(true);
		}


		reset_Button.SetActive(true);
		// The instruction is cleared once locked; Button_Reset puts it back.
		labl_Text.text = "";
		
		Android_UI_Share.Instance.forceHideUI = false;
		
		Debug.Log("Done - Locking the car");	
	}
	
	public void UnlockExperience()
	{
		hasLocked = false;

		DragToMove.locked = false;
		RotateObject.locked = false;
		PinchToZoom.locked = false;
		
		// Skipped when Start has not found a Model object yet; the three reset messages do not
		// fail on objects that lack a matching method.
		if(carGuide != null)
		{	
			position.SendMessage("ResetPosition",SendMessageOptions.DontRequireReceiver);
			rotation.SendMessage("ResetRotation",SendMessageOptions.DontRequireReceiver);
			scale.SendMessage("ResetScale",SendMessageOptions.DontRequireReceiver);
			Debug.Log("Guide");
			carGuide.SendMessage("EnableGuide");
		}
	}
	
}
