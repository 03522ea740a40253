using UnityEngine;

/// <summary>
/// A one-finger drag moves the object in the camera's screen plane; it has its own lock.
/// </summary>
public class DragInScreenSpace : DragToMove {

	public static new bool locked = false;

	protected override bool is_Locked {
		get { return locked; }
	}

	protected override Vector3 Drag_Offset(Vector2 delta) {
		Transform cam = Camera.mainCamera.transform;
		return cam.right * delta.x + cam.up * delta.y;
	}
}
