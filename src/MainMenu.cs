/*
 * Draws three side-by-side buttons that send ToggleCar, NextColor and ToggleHotspots messages to
 * the car object. DontRequireReceiver means a missing handler causes no error.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public GameObject car;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI () {
		if(GUI.Button(new Rect(0, 0, 100, 75), "Toggle")) {
			car.SendMessage("ToggleCar", SendMessageOptions.DontRequireReceiver);
		}

		if(GUI.Button(new Rect(100, 0, 100, 75), "Color")) {
			car.SendMessage("NextColor", SendMessageOptions.DontRequireReceiver);
		}

		if(GUI.Button(new Rect(200, 0, 100, 75), "Hotspots")) {
			car.SendMessage("ToggleHotspots", SendMessageOptions.DontRequireReceiver);
		}
	}
}
