/*
 * Steps a two-stage SLAM scan. Activate_UI shows the first prompt with the print and reset
 * buttons. Next_Step starts SLAM, shows the side-to-side arrows and turns on point drawing.
 * Button_Reset resets SLAM and brings back the guide and Start button. Tutorial presses are
 * forwarded as a release to the print button.
 */
using UnityEngine;

public class UI_UDTManager : UI_ExperienceRoot {

	[SerializeField] private UILabel labl_Text;

	[SerializeField] private GameObject guide_UI;
	[SerializeField] private GameObject guide_Arrows;

	[SerializeField] private GameObject _tutorialButton;
	[SerializeField] private GameObject _printButton;

	[SerializeField] private GameObject reset_Button;
	[SerializeField] private GameObject start_Button;

	#region INTERACTION TRANSLATION
	private readonly string text_step1 = "SCAN A HIGH CONTRAST SURFACE";
	private readonly string fr_text_step1 = "BALAYEZ UNE SURFACE À FORT CONTRASTE";
	private readonly string text_step2 = "MOVE DEVICE SIDE TO SIDE";
	private readonly string fr_text_step2 = "DÉPLACEZ L'APPAREIL D'UN CÔTÉ À L'AUTRE";
	#endregion

	public override void Activate_UI() {
		base.Activate_UI();
		_tutorialButton.SetActive(false);
		Debug.Log("WHY?");
		_printButton.SetActive(true);
		labl_Text.text = is_French ? fr_text_step1 : text_step1;
		reset_Button.SetActive(true);
	}

	//ACTION BUTTON METHODS AKA METHODS ATTACHED TO THE BUTTON CLICK EVENT DISPATCHER
	public override void Button_Tutorial() {
		// Sends OnPress with false, so the print button behaves as if tapped.
		_printButton.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	public void Button_Reset() {
		// Reset is ignored while the print preview is visible.
		if(PreviewDisplay.previewVisible) return;
		
		labl_Text.text = is_French ? fr_text_step1 : text_step1;

		guide_UI.SetActive(true);
		// The arrows return only when Next_Step is called again.
		guide_Arrows.SetActive(false);
		start_Button.SetActive(true);
		
		PointCloudBehaviour.ResetSlam();
	}

	public void Next_Step() {
		PointCloudBehaviour.StartSlam();
		
		labl_Text.text = is_French ? fr_text_step2 : text_step2;
		guide_Arrows.SetActive(true);

		// Points are drawn from the moment SLAM starts.
		PointCloudBehaviour.drawPoints = true;
	}
}
