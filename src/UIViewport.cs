/*
 * Fits this camera's viewport to the screen box spanned by two world-space corner transforms. The
 * corners are projected by a source camera, which defaults to the main camera. Each LateUpdate
 * recomputes the normalized rect and sets the orthographic size to fullSize times the rect's
 * height.
 */
using UnityEngine;

/// <summary>
/// Viewport camera. Must be on the camera's game object.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 screenTopLeft = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 botRight = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so bottomRight gives the rect's y origin. For example,
			// corners at pixel y 600 and 200 on an 800-pixel-high screen give y 0.25 and height
			// 0.5.
			Rect rect = new Rect(screenTopLeft.x / Screen.width,
				botRight.y / Screen.height,
				(botRight.x - screenTopLeft.x) / Screen.width, 
				(screenTopLeft.y - botRight.y) / Screen.height);

			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
