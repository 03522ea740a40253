using UnityEngine;

/// <summary>
/// Shows one message across the screen while visible, for the speed and distance warnings.
/// </summary>
public class ActivityIndicator : MonoBehaviour {

	public static bool isVisible = false;

	private static string _text;
	private static ActivityIndicator _instance;

	public static void ShowError(string text) {
		Show(text);
	}

	/// <summary>
	/// The icon is not drawn; the message shows as ShowError's does.
	/// </summary>
	public static void ShowWithIcon(string text, string icon) {
		Show(text);
	}

	public static void Hide() {
		isVisible = false;
	}

	private static void Show(string text) {
		_text = text;
		isVisible = true;

		if(_instance == null)
			new GameObject("ActivityIndicator").AddComponent<ActivityIndicator>();
	}

	void Awake() {
		_instance = this;
	}

	void OnGUI() {
		if(isVisible)
			GUI.Label(new Rect(0, Screen.height/2 - 25, Screen.width, 50), _text);
	}
}
