// Replacement of the UI toolkit's controls: UIButton, UIImageButton, UIButtonSound, UICheckbox, UISlider, UIInput (the toolkit cannot be had here).
using UnityEngine;

/// <summary>
/// A button tints its tweenTarget's widget: defaultColor when idle, pressedColor while held,
/// disabledColor when disabled. A disabled button takes no input: UICamera skips its object.
/// </summary>
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color pressedColor = new Color(0.7f, 0.7f, 0.7f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float duration = 0.2f;

	bool buttonEnabled = true;
	bool colorKnown;
	Color idleColor;

	public bool isEnabled
	{
		get { return buttonEnabled; }
		set
		{
			buttonEnabled = value;
			Tint(value ? defaultColor : disabledColor);
		}
	}

	/// <summary>
	/// The idle colour. Unless set, it is the target widget's colour when first needed.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			Init();
			return idleColor;
		}
		set
		{
			Init();
			idleColor = value;
		}
	}

	void Awake()
	{
		Init();
	}

	void Init()
	{
		if (tweenTarget == null)
			tweenTarget = gameObject;
		if (colorKnown)
			return;
		colorKnown = true;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		idleColor = widget != null ? widget.color : new Color(1f, 1f, 1f, 1f);
	}

	void OnPress(bool isPressed)
	{
		if (buttonEnabled)
			Tint(isPressed ? pressedColor : defaultColor);
	}

	void Tint(Color c)
	{
		Init();
		if (tweenTarget.GetComponent<UIWidget>() != null)
			TweenColor.Begin(tweenTarget, duration, c);
	}
}

/// <summary>
/// Shows normalSprite on its target sprite, pressedSprite while held.
/// </summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	bool pressed;

	void Awake()
	{
		if (target == null)
			target = GetComponentInChildren<UISprite>();
	}

	void OnPress(bool isPressed)
	{
		pressed = isPressed;
		Show();
	}

	void LateUpdate()
	{
		Show();
	}

	void Show()
	{
		if (target != null)
			target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}

/// <summary>
/// The click sound of a button. There is no sound output here, so it only keeps its volume.
/// </summary>
public class UIButtonSound : MonoBehaviour
{
	public float volume = 1f;
}

/// <summary>
/// A click toggles it; a checkbox under a radioButtonRoot is only checked by a click, and checking
/// it unchecks the other checkboxes under that root. Each change is told to eventReceiver's
/// functionName with the new value.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public Transform radioButtonRoot;

	bool isOn;

	public bool isChecked
	{
		get { return isOn; }
		set
		{
			if (value == isOn)
				return;
			isOn = value;
			if (value && radioButtonRoot != null)
			{
				foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				{
					if (other != this && other.radioButtonRoot == radioButtonRoot)
						other.isChecked = false;
				}
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (radioButtonRoot == null || !isOn)
			isChecked = !isOn;
	}
}

/// <summary>
/// Keeps sliderValue as given (the game stores 0 to 1) and tells each change to
/// eventReceiver's functionName with the new value.
/// </summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	float value;

	public float sliderValue
	{
		get { return value; }
		set
		{
			if (value == this.value)
				return;
			this.value = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public string text = "";
}
