/*
 * Draws a Back button in the top-left corner that loads the Initialization scene when pressed.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI () {
		if(GUI.Button(new Rect(10,10,100,50), "Back")) {
			Application.LoadLevel("Initialization");
		}
	}
}
