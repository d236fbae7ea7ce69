// Stand-in of the game engine's Camera (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A camera draws nothing here, but maps between world, viewport and screen points from its
	/// transform (position, rotation; scale ignored), projection, viewport rect and the screen size.
	/// Screen points are pixels from the bottom-left; their z is the depth along the camera's forward.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }
		public float fieldOfView { get; set; }
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; }
		/// <summary>Normalized viewport rect on the screen.</summary>
		public Rect rect { get; set; }

		public Camera()
		{
			orthographicSize = 5f;
			fieldOfView = 60f;
			nearClipPlane = 0.3f;
			farClipPlane = 1000f;
			cullingMask = -1;
			rect = new Rect(0f, 0f, 1f, 1f);
		}

		/// <summary>The viewport rect in pixels (clamped to the screen).</summary>
		public Rect pixelRect
		{
			get
			{
				float x0 = Mathf.Clamp01(rect.x), y0 = Mathf.Clamp01(rect.y);
				float x1 = Mathf.Clamp01(rect.x + rect.width), y1 = Mathf.Clamp01(rect.y + rect.height);
				return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
			}
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		float Aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		/// <summary>Half the view's height at that depth (orthographic: orthographicSize).</summary>
		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + local.x / (2f * h * Aspect), 0.5f + local.y / (2f * h), local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * Aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width == 0f ? 0f : (position.x - p.x) / p.width, p.height == 0f ? 0f : (position.y - p.y) / p.height, position.z);
		}

		/// <summary>From the near plane through the screen point (orthographic: along the camera's forward).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 onNear = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(onNear, orthographic ? transform.forward : onNear - transform.position);
		}

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Enabled())
					if (c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public static Camera[] allCameras { get { return Enabled().ToArray(); } }

		static List<Camera> Enabled()
		{
			var list = new List<Camera>();
			foreach (Component c in Runtime.components)
			{
				Camera cam = c as Camera;
				if (cam != null && !cam.isDestroyed && cam.enabled && cam.gameObject.activeInHierarchy) list.Add(cam);
			}
			return list;
		}
	}
}
