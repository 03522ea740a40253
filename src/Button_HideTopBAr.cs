/*
 * On each release, calls the top bar tween's Play with the negated static hidden flag and then
 * flips the flag; OnDestroy sets it back to true.
 */
using UnityEngine;

public class Button_HideTopBAr : MonoBehaviour {

	[SerializeField] private TweenPosition topBar_Group;

	private static bool isHidden = true;

	private void OnPress(bool isPressed) {
		if(isPressed)
			return;

		topBar_Group.Play(!isHidden);
		isHidden = !isHidden;
	}

	private void OnDestroy() {
		isHidden = true;
	}
}
