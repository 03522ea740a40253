using UnityEngine;

/// <summary>
/// The device's language decides the texts: French when the phone is set to French, English
/// otherwise.
/// </summary>
public class French_Settings {

	public static bool is_French {
		get {
			return Application.systemLanguage == SystemLanguage.French;
		}
	}
}
