/*
 * At Start, activates either the French or the English set of objects according to
 * French_Settings.is_French; the other set is left as it is.
 */
using UnityEngine;

public class UI_FrenchRoot : MonoBehaviour {
	
	[SerializeField] private GameObject[] list_FrenchSprites;
	[SerializeField] private GameObject[] list_EnglishSprites;

	private void Start() {
		Enable_List((French_Settings.is_French) ? list_FrenchSprites : list_EnglishSprites);
	}

	private void Enable_List(GameObject[] _l) {
		foreach(var _g in _l)
			_g.SetActive(true);
	}
}
