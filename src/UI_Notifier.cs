using UnityEngine;

/*
* This is a shorthand way to activate the UI without having to access the
* scene's logic manager
* Upon Start, the user passes the name of the root SceneController to the designer
* then send a message to the desired controller. For example here, the Ground_Manager UI will be triggered
*/
public class UI_Notifier : MonoBehaviour {

	[SerializeField] private string root_ToFind;

	/// <summary>
	/// Throws if no active object has the name in root_ToFind; the target must implement
	/// Activate_UI.
	/// </summary>
	void Start() {
		GameObject target = GameObject.Find(root_ToFind);
		target.SendMessage("Activate_UI");
	}
}
