/*
 * Moves the camera toward a target object each frame while not paused. The target can drift inside
 * a dead zone of bufferX by bufferY around the camera before the camera follows. Pause and Resume
 * toggle the inherited isPaused flag, and Reset clears it. When no target is set, Update does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// <para>
/// Updates the camera position to follow the specified game object in the inspector or by setting Target(gameobject)
/// </para>
/// </summary>
public class TrackObjectCameraEvent : PersistentCameraEvent {
	public float bufferX;
	public float bufferY;
	public float moveSpeed;
	protected GameObject targetObj;

	public GameObject Target {
		get { return targetObj; }
		set { targetObj = value; }
	}

	public override void Initialize (CameraManager man) {
		base.Initialize (man);
	}
	
	public override void Update (Camera cam) {
		if (!isPaused && targetObj != null) {
			Vector3 targetPos = targetObj.transform.position;
			Vector3 curCameraPos = cam.transform.position;
			float deltaX = targetPos.x-curCameraPos.x;
			float deltaY = targetPos.y-curCameraPos.y;

			Vector3 newPos = curCameraPos;
			// Each axis is clamped on its own. With bufferY 2, camera y 0 and target y 5, deltaY
			// is 5, so the goal y becomes 3 and the target sits on the buffer edge.
			if (deltaY > bufferY) {
				newPos.y = targetPos.y - bufferY;
			} else if (deltaY < -1f*bufferY) {
				newPos.y = targetPos.y + bufferY;
			}
			if (deltaX > bufferX) {
				newPos.x = targetPos.x - bufferX;
			} else if (deltaX < -1f * bufferX) {
				newPos.x = targetPos.x + bufferX;
			}

			// Lerp eases toward the goal by Time.deltaTime * moveSpeed per frame. Because the
			// fraction is clamped, a value of 1 or more snaps straight to the goal.
			cam.transform.position = Vector3.Lerp(curCameraPos, newPos, Time.deltaTime * moveSpeed);
		}
	}

	public override void Pause () {
		isPaused = true;
	}

	public override void Resume () {
		isPaused = false;
	}

	public override void Reset () {
		isPaused = false;
	}
}
