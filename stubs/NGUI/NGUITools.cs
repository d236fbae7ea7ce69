// Replacement of the UI toolkit's NGUITools helpers (the toolkit cannot be had here).
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Deactivating turns off the object alone. Activating turns on the object and, when none of
	/// its children is active (the old, unnested way of hiding a whole tree), its children too, all
	/// the way down.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
			return;
		go.SetActive(state);
		if (state)
			ActivateChildren(go.transform);
	}

	static void ActivateChildren(Transform t)
	{
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf)
				return;
		}
		foreach (Transform child in t)
		{
			child.gameObject.SetActive(true);
			ActivateChildren(child);
		}
	}

	/// <summary>
	/// A clone of the prefab placed under the parent at its origin, with the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Place(parent, go);
		return go;
	}

	static void Place(GameObject parent, GameObject go)
	{
		if (go == null || parent == null)
			return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		SetLayer(go, parent.layer);
	}

	static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
			SetLayer(child.gameObject, layer);
	}

	/// <summary>
	/// The camera that draws the layer: the UICamera's if there is one, else any camera.
	/// </summary>
	public static Camera FindCameraForLayer(int layer)
	{
		UICamera ui = UICamera.FindCameraForLayer(layer);
		if (ui != null)
			return ui.camera;
		foreach (Camera cam in Camera.allCameras)
		{
			if ((cam.cullingMask & (1 << layer)) != 0)
				return cam;
		}
		return null;
	}
}
