/*
 * Draws an immediate-mode Lock button that hides the guide, shows the car and freezes drag, rotate
 * and pinch, plus a 0–360 slider whose value is sent to this object as SetRotation on every GUI
 * event.
 */
using UnityEngine;

public class DebugRotateGUI : MonoBehaviour 
{
	public GameObject guide,car;
	private float rotation;
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(20,175,100,50),"Lock"))
		{
			guide.SetActive(false);
			car.SetActive(true);

			DragToMove.locked = true;
			RotateObject.locked = true;
			PinchToZoom.locked = true;
		}
		rotation = GUI.HorizontalSlider(new Rect(50,Screen.height-100,Screen.width-100,100),rotation,0,360);
		gameObject.SendMessage("SetRotation",rotation,SendMessageOptions.DontRequireReceiver);
		
	}
}
