/*
 * Destroys the assigned root GameObject once a press on this button ends.
 */
using UnityEngine;

public class Button_DestroyParent : MonoBehaviour {

	[SerializeField] private GameObject _root;

	private void OnPress(bool isPressed) {
		if(isPressed)
			return;

		Destroy(_root);
	}
}
