using System;
using UnityEngine;

/// <summary>
/// Input as a device and a scene's buttons give it: a button sends its handler message to its
/// target; the mouse and keys go to the engine, one frame a step.
/// </summary>
public static class Device
{
	/// <summary>What a button does in a scene: its handler message to its target.</summary>
	public static void Press(Component target, string handler)
	{
		target.SendMessage(handler);
		EngineHost.Step();
	}

	/// <summary>A button widget clicked: nothing happens while it is disabled.</summary>
	public static void Click(UIButton button)
	{
		if (button.isEnabled)
			Press(button, "OnClick");
	}

	public static void Tap(Vector2 position)
	{
		EngineHost.SetMouse(position, true);
		EngineHost.Step();
		EngineHost.SetMouse(position, false);
		EngineHost.Step();
	}

	public static void Key(KeyCode key, float seconds = 0)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.Run(seconds);
		EngineHost.SetKey(key, false);
		EngineHost.Step();
	}

	/// <summary>A press held still at one place on the screen.</summary>
	public static void Hold(Vector2 position, float seconds)
	{
		EngineHost.SetMouse(position, true);
		EngineHost.Run(seconds);
		EngineHost.SetMouse(position, false);
		EngineHost.Step();
	}

	/// <summary>Holds a key down, one frame a step, until done or maxSeconds have passed.</summary>
	public static bool HoldUntil(KeyCode key, Func<bool> done, float maxSeconds)
	{
		EngineHost.SetKey(key, true);
		for (int i = 0; i < maxSeconds * 60 && !done(); i++)
			EngineHost.Step();
		EngineHost.SetKey(key, false);
		EngineHost.Step();
		return done();
	}

	/// <summary>A drag along an arc around a centre on the screen, one step a frame.</summary>
	public static void Drag(Vector2 centre, float radius, float fromDegrees, float toDegrees, int steps)
	{
		Vector2 position = centre;
		for (int i = 0; i <= steps; i++)
		{
			float angle = Mathf.Lerp(fromDegrees, toDegrees, (float)i / steps) * Mathf.Deg2Rad;
			position = centre + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
			EngineHost.SetMouse(position, true);
			EngineHost.Step();
		}
		EngineHost.SetMouse(position, false);
		EngineHost.Step();
	}

	/// <summary>The main menu's five stage buttons.</summary>
	public static UIButton[] StageButtons()
	{
		MainMenu menu = MainMenu.Instance;
		return new[] { menu.stageOneButton, menu.stageTwoButton, menu.stageThreeButton, menu.stageFourButton, menu.stageFiveButton };
	}

	/// <summary>Where the controller wheel is on the screen.</summary>
	public static Vector2 Wheel()
	{
		return UICamera.FindCameraForLayer(Scenes.UILayer).camera.WorldToScreenPoint(Controller.Instance.transform.position);
	}
}
