// Replacement of the UI toolkit's UICamera (the toolkit cannot be had here).
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Goes on a camera's object and turns the engine's mouse and touches into messages on the object
/// whose collider is under the pointer (else on fallThrough): OnPress(bool), OnDrag(Vector2 delta),
/// OnClick and OnDoubleClick. Only the first enabled UICamera handles input each frame; it tries
/// every enabled UICamera's camera by descending depth. A click comes on release when the pointer
/// is over the pressed object or has moved less than a few pixels. Objects whose UIButton is
/// disabled are looked through.
/// </summary>
public class UICamera : MonoBehaviour
{
	// -1 for the mouse, else the touch's fingerId.
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition;
	public static GameObject fallThrough;

	const float tapDistance = 10f;
	const float doubleClickTime = 0.25f;

	class Pointer
	{
		public bool down;
		public GameObject pressed;
		public Vector2 pressPosition;
		public Vector2 position;
		public bool moved;
		public GameObject lastClicked;
		public float lastClickTime;
	}

	static List<UICamera> list = new List<UICamera>();
	static Dictionary<int, Pointer> pointers = new Dictionary<int, Pointer>();

	public new Camera camera
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>
	/// The enabled UICamera whose camera draws the given layer.
	/// </summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Camera.allCameras)
		{
			UICamera ui = cam.GetComponent<UICamera>();
			if (ui != null && ui.enabled && (cam.cullingMask & (1 << layer)) != 0)
				return ui;
		}
		return null;
	}

	void OnEnable()
	{
		// The first UICamera of a scene starts with no pointer held from an earlier one.
		list.RemoveAll(c => c == null);
		if (list.Count == 0)
			pointers.Clear();
		if (!list.Contains(this))
			list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Update()
	{
		list.RemoveAll(c => c == null);
		if (list.Count == 0 || list[0] != this)
			return;

		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
				Process(touch.fingerId, touch.position, touch.phase == TouchPhase.Began, ended, touch.phase == TouchPhase.Canceled);
			}
		}
		else
		{
			Vector3 mouse = Input.mousePosition;
			Process(-1, new Vector2(mouse.x, mouse.y), Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), false);
		}
	}

	static void Process(int id, Vector2 pos, bool pressedNow, bool releasedNow, bool canceled)
	{
		Pointer p;
		if (!pointers.TryGetValue(id, out p))
		{
			p = new Pointer();
			pointers[id] = p;
		}

		if (pressedNow)
		{
			currentTouchID = id;
			lastTouchPosition = pos;
			p.down = true;
			p.moved = false;
			p.pressPosition = pos;
			p.position = pos;
			p.pressed = Raycast(pos);
			Send(p.pressed, "OnPress", true);
		}
		else if (p.down)
		{
			currentTouchID = id;
			lastTouchPosition = pos;
			Vector2 delta = pos - p.position;
			if (delta.x != 0f || delta.y != 0f)
			{
				p.position = pos;
				if ((pos - p.pressPosition).magnitude >= tapDistance)
					p.moved = true;
				Send(p.pressed, "OnDrag", delta);
			}
		}

		if (releasedNow && p.down)
		{
			currentTouchID = id;
			lastTouchPosition = pos;
			p.down = false;
			GameObject pressed = p.pressed;
			p.pressed = null;
			Send(pressed, "OnPress", false);
			if (pressed == null || canceled || (p.moved && Raycast(pos) != pressed))
				return;

			Send(pressed, "OnClick", null);
			float now = Time.realtimeSinceStartup;
			if (p.lastClicked == pressed && now - p.lastClickTime < doubleClickTime)
			{
				Send(pressed, "OnDoubleClick", null);
				p.lastClicked = null;
			}
			else
			{
				p.lastClicked = pressed;
				p.lastClickTime = now;
			}
		}
	}

	static void Send(GameObject go, string message, object value)
	{
		if (go != null)
			go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The nearest object under the screen point that takes input, trying the cameras by
	/// descending depth; fallThrough when there is none.
	/// </summary>
	static GameObject Raycast(Vector2 pos)
	{
		List<Camera> cams = new List<Camera>();
		foreach (UICamera ui in list)
		{
			Camera cam = ui.camera;
			if (cam != null && cam.enabled)
				cams.Add(cam);
		}
		cams.Sort((a, b) => b.depth.CompareTo(a.depth));
		foreach (Camera cam in cams)
		{
			Ray ray = cam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f));
			GameObject best = null;
			float bestDistance = float.MaxValue;
			foreach (RaycastHit hit in Physics.RaycastAll(ray, float.MaxValue, cam.cullingMask))
			{
				GameObject go = hit.collider.gameObject;
				UIButton button = go.GetComponent<UIButton>();
				if ((button != null && !button.isEnabled) || hit.distance >= bestDistance)
					continue;
				best = go;
				bestDistance = hit.distance;
			}
			if (best != null)
				return best;
		}
		return fallThrough;
	}
}
