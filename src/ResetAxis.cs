/*
 * Draws a Reset button in the bottom-right corner that calls Input.ResetInputAxes when pressed.
 */
using UnityEngine;

public class ResetAxis : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnGUI () {
		if(GUI.Button(new Rect(Screen.width-100, Screen.height-50, 100, 50), "Reset")) {
			Input.ResetInputAxes();
		}
	}
}
