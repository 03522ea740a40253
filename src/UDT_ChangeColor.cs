using UnityEngine;

/// <summary>
/// Used to Change the color of the vehicles when the attached 
/// GameObject has been tapped
/// </summary>
public class UDT_ChangeColor : MonoBehaviour {
	
	[SerializeField]private CarInteraction _manager;

	/// <summary>
	/// Forwards a tap on this object to the car, which cycles to the next paint colour. _manager
	/// must be assigned.
	/// </summary>
	void OnRaycast()
	{
		Debug.Log("RAYCASTED");
		_manager.NextColor();
	}

}
