// Replacement of the UI toolkit's tweens: UITweener, TweenPosition, TweenScale, TweenColor (the toolkit cannot be had here).
using UnityEngine;

/// <summary>
/// Moves its amount from 0 to 1 (forward) or back to 0 over duration seconds while enabled, and samples
/// the value each Update. At the end it disables itself and sends callWhenFinished to
/// eventReceiver. A duration of 0 applies the end at once, inside Play, and sends nothing.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	// Real frame time, so tweens run while the game is paused with timeScale 0.
	public bool ignoreTimeScale = true;

	float amount;
	int dir = 1;

	protected abstract void Sample(float f);

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		amount += duration > 0f ? dir * delta / duration : dir;
		bool finished = dir > 0 ? amount >= 1f : amount <= 0f;
		if (finished)
			amount = dir > 0 ? 1f : 0f;
		Sample(amount);
		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Plays from the current point toward to (forward) or back toward from.
	/// </summary>
	public void Play(bool forward)
	{
		dir = forward ? 1 : -1;
		enabled = true;
		if (duration <= 0f)
		{
			amount = forward ? 1f : 0f;
			Sample(amount);
			enabled = false;
		}
	}

	/// <summary>
	/// Goes back to the start of the current direction: from when playing forward.
	/// </summary>
	public void Reset()
	{
		amount = dir > 0 ? 0f : 1f;
		Sample(amount);
	}

	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
			tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.dir = 1;
		tween.amount = 0f;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void Sample(float f)
	{
		position = from + (to - from) * f;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Prepare<TweenPosition>(go, duration);
		tween.from = tween.position;
		tween.to = pos;
		tween.Play(true);
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);
	// When set, every step asks the UITable above for a new layout.
	public bool updateTable = false;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void Sample(float f)
	{
		scale = from + (to - from) * f;
		if (updateTable)
			UpdateTable();
	}

	/// <summary>
	/// Asks the nearest UITable in the parents to lay out again.
	/// </summary>
	public void UpdateTable()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UITable table = t.GetComponent<UITable>();
			if (table != null)
			{
				table.repositionNow = true;
				return;
			}
		}
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Prepare<TweenScale>(go, duration);
		tween.from = tween.scale;
		tween.to = scale;
		tween.Play(true);
		return tween;
	}
}

/// <summary>
/// Tweens the colour of the widget on the same object.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = new Color(1f, 1f, 1f, 1f);
	public Color to = new Color(1f, 1f, 1f, 1f);

	public Color color
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : to;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.color = value;
		}
	}

	protected override void Sample(float f)
	{
		color = Color.Lerp(from, to, f);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Prepare<TweenColor>(go, duration);
		tween.from = tween.color;
		tween.to = color;
		tween.Play(true);
		return tween;
	}
}
