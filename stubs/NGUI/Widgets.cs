// Replacement of the UI toolkit's widgets, panels and tables: UIWidget, UILabel, UISprite, UITexture, UIPanel, UIDraggablePanel, UITable (the toolkit cannot be had here).
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of everything drawn by the UI. There is no drawing here: a widget only keeps its colour,
/// which tweens and scripts read and set. As in the toolkit, a widget's size is its local scale.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";

	/// <summary>
	/// The toolkit sizes the sprite to its pixels in the atlas. There is no atlas art here, so the
	/// scale is kept.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>
/// A group of widgets. clipRange is the clipped area: x, y its centre offset, z, w its size.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

/// <summary>
/// A scrolled panel on the same object as its UIPanel. The panel's position and clip offset at
/// the start are kept, and ResetPosition puts them back.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	bool started;
	Vector3 startPosition;
	Vector2 startClip;

	void Start()
	{
		Remember();
	}

	void Remember()
	{
		if (started)
			return;
		started = true;
		startPosition = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			startClip = new Vector2(panel.clipRange.x, panel.clipRange.y);
	}

	public void ResetPosition()
	{
		// Before Start nothing has moved yet, so the current place is the start.
		Remember();
		transform.localPosition = startPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 clip = panel.clipRange;
			clip.x = startClip.x;
			clip.y = startClip.y;
			panel.clipRange = clip;
		}
	}
}

/// <summary>
/// Lays out its active children top to bottom in name order, from y = 0 down, when asked by
/// repositionNow (in LateUpdate). Each row is cellHeight tall, or as tall as its tallest widget when that is more,
/// times the row's own scale; padding goes between rows.
/// </summary>
public class UITable : MonoBehaviour
{
	public float cellHeight = 0f;
	public float padding = 0f;
	public bool repositionNow = false;

	// Layouts still to do: a request lays out now and once more the next frame, when the rows
	// destroyed this frame (Destroy takes effect at the end of the frame) are gone.
	int layouts;

	// As the toolkit's table, it lays out once at the start.
	void Start()
	{
		repositionNow = true;
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			layouts = 2;
		}
		if (layouts == 0)
			return;
		layouts--;

		List<Transform> rows = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
				rows.Add(child);
		}
		rows.Sort((a, b) => string.CompareOrdinal(a.gameObject.name, b.gameObject.name));

		float y = 0f;
		foreach (Transform row in rows)
		{
			Vector3 pos = row.localPosition;
			pos.y = y;
			row.localPosition = pos;
			y -= RowHeight(row) + padding;
		}
	}

	float RowHeight(Transform row)
	{
		float height = cellHeight;
		foreach (UIWidget w in row.GetComponentsInChildren<UIWidget>(false))
		{
			float h = 1f;
			for (Transform t = w.transform; t != row && t != null; t = t.parent)
				h *= t.localScale.y;
			if (h > height)
				height = h;
		}
		return height * row.localScale.y;
	}
}
