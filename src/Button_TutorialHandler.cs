/*
 * Forwards a released press as a Button_Tutorial message to the static receiver, which
 * UI_ExperienceRoot.Activate_UI sets; it only warns when none is set.
 */
using UnityEngine;

public class Button_TutorialHandler : MonoBehaviour {
	[HideInInspector]
	public static GameObject _receiver;


	private void OnPress(bool isPressed) {
		if(isPressed)
			return;

		if(_receiver != null)
			_receiver.SendMessage("Button_Tutorial");
		else
			Debug.LogWarning("Button_TutorialHandler : Receiver is null!");
	}
}
