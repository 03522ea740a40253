/*
 * Closes the popup shown by the assigned popup manager once a press ends.
 */
using UnityEngine;

public class Button_CloseParent : MonoBehaviour {

	[SerializeField] private UI_PopUpManager _master;

	private void OnPress(bool isPressed) {
		if(isPressed)
			return;

		_master.Close_DisplayedPopUp();
	}

}
