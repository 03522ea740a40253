using UnityEngine;

/// <summary>
/// A one-finger drag moves the object over the ground; ResetPosition puts it back where it
/// started.
/// </summary>
public class DragToMove : MonoBehaviour {

	public static bool locked = false;

	// World units moved for each pixel dragged.
	public float speed = 0.01f;

	private Vector3 _startPosition;
	private Vector2 _lastTouch;
	private bool _dragging;

	protected virtual bool is_Locked {
		get { return locked; }
	}

	void Start() {
		_startPosition = transform.localPosition;
	}

	void Update() {
		if(is_Locked || Input.touchCount != 1) {
			_dragging = false;
			return;
		}

		Vector2 touch = Input.GetTouch(0).position;
		if(_dragging)
			transform.position += Drag_Offset(new Vector2(touch.x - _lastTouch.x, touch.y - _lastTouch.y)) * speed;

		_lastTouch = touch;
		_dragging = true;
	}

	/// <summary>
	/// Screen right moves along the ground's x, screen up along its z.
	/// </summary>
	protected virtual Vector3 Drag_Offset(Vector2 delta) {
		return new Vector3(delta.x, 0f, delta.y);
	}

	void ResetPosition() {
		transform.localPosition = _startPosition;
	}
}
