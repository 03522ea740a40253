/*
 * Shows one popup at a time. It is either an indexed popup from the French or English array chosen
 * at Start, or a shared instruction popup whose label takes one of four localized texts. The
 * static display flag marks that something is shown. Display_PopUp refuses while the flag is set,
 * while the instruction methods close whatever is showing first. Showing an indexed popup raises
 * popup_Presented, closing raises popup_Dismissed, and opening a preview closes any popup through
 * the subscription made in Start.
 */
using UnityEngine;

/* USED TO ADD, REMOVE POP_UPS */
public class UI_PopUpManager : MonoBehaviour {

	//EVENTS
	static public event System.Action popup_Presented;
	static public event System.Action popup_Dismissed;

	[SerializeField] private bool isFrench;
	[SerializeField] private GameObject[] POPUP_French;
	[SerializeField] private GameObject[] POPUP_English;

	[SerializeField] private GameObject POPUP_Instruction;
	[SerializeField] private UILabel _TextToUpdate;

	//INSTANCE STORAGE FOR FAST RETRIEVAL
	private GameObject[] _popUp_Array;
	/// <summary>
	/// -1 means no indexed popup is showing; the instruction popup leaves it at -1.
	/// </summary>
	private int current_Popup = -1; 

	#region INSTRUCTIONS
	//HOWTO CONTENT
	private readonly string tracker_String = "View driver's side rear wheel\nagain to re-launch cloak.";
	private readonly string pinch_String = "Pinch to adjust size of car.";
	private readonly string swap_String = "Swipe to swap between Sport and Sedan.";
	private readonly string tap_String = "Tap the vehicle to change car colour.";

	private readonly string fr_tracker_String = "Pointez la roue arrière du côté conducteur\nde nouveau pour relancer l'application";
	private readonly string fr_pinch_String = "Pincez pour ajuster la taille de la voiture";
	private readonly string fr_swap_String = "Glissez votre doigt sur l'écran pour\npasser du modèle sport à la berline";
	private readonly string fr_tap_String = "Touchez le véhicule pour\nchanger sa couleur";
	#endregion

	/// <summary>
	/// Static, so it is shared across instances; Start and OnDestroy clear it.
	/// </summary>
	public static bool display = false;

	void Awake() {
		// The language is copied in Awake so Start can pick the matching array.
		isFrench = French_Settings.is_French;
	}

	void Start () {
		display = false;
		_popUp_Array = isFrench ? POPUP_French : POPUP_English;
		POPUP_Instruction.SetActive(false);
		PreviewDisplay.previewShown += Close_DisplayedPopUp;
	}

	void OnDestroy() {
		// Unsubscribing keeps the static preview event from calling this destroyed instance.
		PreviewDisplay.previewShown -= Close_DisplayedPopUp;
		display = false;
	}

	public void Display_PopUp(int _index) {
		// An indexed popup never replaces another popup; the call is ignored while display is set.
		if(display) return;

		display = true;
		current_Popup = _index;
		// _index must be within the chosen array, or the indexing throws.
		_popUp_Array[_index].SetActive(true);

		if(popup_Presented != null) popup_Presented();
	}

	public void Close_DisplayedPopUp() {
		Debug.Log(current_Popup);
		if(current_Popup >= 0)
			_popUp_Array[current_Popup].SetActive(false);
		else if (current_Popup == -1)
			POPUP_Instruction.SetActive(false);
		// The instruction popup is hidden in every case, whatever current_Popup was.
		POPUP_Instruction.SetActive(false);

		display = false;
		current_Popup = - 1;

		if(popup_Dismissed != null) popup_Dismissed();
	}

	#region INSTRUCTION POP_UP ONLY
	public void Show_SwapInstructions() {
		Present_Popup_WithText(isFrench ? fr_swap_String : swap_String);
	}

	public void Show_TapInstructions() {
		Present_Popup_WithText(isFrench ? fr_tap_String : tap_String);
	}

	public void Show_PinchInstructions() {
		Present_Popup_WithText(isFrench ? fr_pinch_String : pinch_String);
	}

	public void Show_LostTrackingInstructions() {
		Present_Popup_WithText(isFrench ? fr_tracker_String : tracker_String);
	}

	private void Present_Popup_WithText(string _text) {

		//DON'T OVERRIDE IF WE ARE ALREAD DISPLAYING SOME INFORMATION !
		if(display) Close_DisplayedPopUp();
		// Instruction popups set display but leave current_Popup at -1 and raise no
		// popup_Presented.
		display = true;

		_TextToUpdate.text = _text;
		POPUP_Instruction.SetActive(true);
	}
	#endregion
}
