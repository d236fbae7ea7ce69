using UnityEngine;

public class StickToEdge : MonoBehaviour {

	public enum Edge { Top, Bottom, Left, Right } // The four edges of the screen

	public Edge edge = Edge.Right; // The edge that this object should stick to.

	/// <summary>
	/// Stays null until Start, so Update depends on a camera existing on this object's layer.
	/// </summary>
	UnityEngine.Camera uiCamera = null; // The camera that is rendering this object.
	
	void Start () {
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer (gameObject.layer); // Automatically find the camera for this object.
		}
	}
	
	/// <summary>
	/// Re-pinned every frame so the object follows screen size and orientation changes.
	/// </summary>
	void Update () {

		Vector3 pos = transform.position; // Our starting point.

		switch (edge)
		{
			case Edge.Top:
				// Only the axis for the chosen edge changes; the other axis and z keep their
				// current values.
				pos.y = uiCamera.ScreenToWorldPoint (new Vector3(0, Screen.height, 0)).y; // Set the y position to the top of the screen
				break;
			case Edge.Bottom:
				pos.y = uiCamera.ScreenToWorldPoint (new Vector3(0, 0, 0)).y; // Set the y to the bottom of the screen
				break;
			case Edge.Left:
				pos.x = uiCamera.ScreenToWorldPoint (new Vector3(0, 0, 0)).x; // Set the x to to the left of the screen
				break;
			case Edge.Right:
				pos.x = uiCamera.ScreenToWorldPoint (new Vector3(Screen.width, 0, 0)).x; // Set the x to the right of the screen
				break;
		}

		transform.position = pos; // Update the object position.
	}
}
