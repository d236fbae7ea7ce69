/*
 * Fits a clipped, draggable NGUI panel to a rectangle bounded by four optional transforms; any
 * unassigned edge falls back to the screen edge as seen by nguiCamera. Awake measures the
 * rectangle in screen pixels, uses that as the clip size, centres the panel, and gives the drag
 * collider the same centre and size. It also pins the contents to the top-left corner.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[RequireComponent (typeof(UIDraggablePanel))]

public class DraggablePanelStretch : MonoBehaviour {
		
	public Camera nguiCamera;
	public BoxCollider panelDragger;
	
	public GameObject contents;
	
	public Transform top;
	public Transform bottom;
	public Transform left;
	public Transform right;

	void Awake()
	{
		float worldTop = top ? top.position.y : nguiCamera.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0.0f)).y;
		float worldBottom = bottom ? bottom.position.y : nguiCamera.ScreenToWorldPoint(Vector3.zero).y;
		float worldLeft = left ? left.position.x : nguiCamera.ScreenToWorldPoint(Vector3.zero).x;
		float worldRight = right ? right.position.x : nguiCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, 0.0f)).x;
		
		// Height in screen pixels. Example: a top at screen y 900 and a bottom at y 100 give 800.
		float camHeight = nguiCamera.WorldToScreenPoint(new Vector3(0.0f, worldTop, 0.0f)).y - nguiCamera.WorldToScreenPoint(new Vector3(0.0f, worldBottom, 0.0f)).y;
		float camWidth = nguiCamera.WorldToScreenPoint(new Vector3(worldRight, 0.0f, 0.0f)).x - nguiCamera.WorldToScreenPoint(new Vector3(worldLeft, 0.0f, 0.0f)).x;
		
		UIPanel panel = GetComponent<UIPanel>();
		Vector4 clipRegion = panel.clipRange;
        
		// Zero offset keeps the clip centred on the panel; z holds the width and w the height.
		clipRegion.x = 0.0f;
        clipRegion.y = 0.0f;
		clipRegion.w = camHeight;
		clipRegion.z = camWidth;
		panel.clipRange = clipRegion;
		
		Vector3 panelPosition = new Vector3((worldLeft + worldRight) / 2.0f, (worldTop + worldBottom) / 2.0f, 0.0f);
		transform.position = panelPosition;
		
		panelDragger.transform.position = transform.position;	
		
		panelDragger.size = new Vector3(camWidth, camHeight, 0.0f);
		contents.transform.position = new Vector3(worldLeft, worldTop, contents.transform.position.z);
	}
}
