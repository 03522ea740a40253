/*
 * In French mode, replaces each label's text at Start with the string at the same index in
 * _fr_text.
 */
using UnityEngine;

public class UI_French_Label : MonoBehaviour {

	[SerializeField] private UILabel[] _label_ToUpdate;
	[SerializeField] private string[] _fr_text;

	private void Start() {
		if(French_Settings.is_French){
			// A length mismatch only logs a warning; a shorter _fr_text then throws
			// IndexOutOfRangeException inside the loop.
			if(_fr_text.Length != _label_ToUpdate.Length)
				Debug.LogWarning("Length of different size");

			int count = 0;
			foreach(var _l in _label_ToUpdate){
				_l.text = _fr_text[count];
				count++;
			}
		}
	}

}
