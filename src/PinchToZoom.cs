using UnityEngine;

/// <summary>
/// A two-finger pinch grows or shrinks the object by zoomDelta a step; ResetScale restores the
/// start scale.
/// </summary>
public class PinchToZoom : MonoBehaviour {

	public static bool locked = false;
	public static float zoomDelta = 0.05f;

	private Vector3 _startScale;
	private float _lastDistance;

	void Start() {
		_startScale = transform.localScale;
	}

	void Update() {
		if(locked || Input.touchCount != 2) {
			_lastDistance = 0f;
			return;
		}

		float distance = Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		if(_lastDistance > 0f && distance != _lastDistance)
			transform.localScale += Vector3.one * (distance > _lastDistance ? zoomDelta : -zoomDelta);

		_lastDistance = distance;
	}

	void ResetScale() {
		transform.localScale = _startScale;
	}
}
