using UnityEngine;

/// <summary>
/// On the "Model" object: EnableModel shows the car model and hides the guide, EnableGuide brings
/// the guide back.
/// </summary>
public class ModelSwitcher : MonoBehaviour {

	[SerializeField] private GameObject _model;
	[SerializeField] private GameObject _guide;

	void EnableModel() {
		Show_Model(true);
	}

	void EnableGuide() {
		Show_Model(false);
	}

	private void Show_Model(bool _val) {
		_model.SetActive(_val);
		_guide.SetActive(!_val);
	}
}
