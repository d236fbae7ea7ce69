using System;
using UnityEngine;

/// <summary>
/// The start. It does the engine's part: loads the first scene, steps frames and feeds input as a
/// device would (menu buttons by their handler message to the button's target, as a button does in
/// a scene; play by mouse through the UI camera, and keys), then prints what happens over one
/// session from the splash through the menu into the first level and its tutorial, ending with its
/// score and stars.
/// </summary>
public static class Program
{
	static string scene = "";

	public static void Main()
	{
		EngineHost.LogToConsole = false;
		Scenes.Register();
		EngineHost.SetScreen(800, 480, 160);
		EngineHost.LoadScene(0);
		Wait(0);
		Wait(3.5f);

		Press(MainMenu.Instance, "OnStartButtonClicked");
		Wait(0.5f);
		Console.WriteLine("Stage buttons enabled: " + string.Join(" ", Array.ConvertAll(Device.StageButtons(), b => b.isEnabled ? "on" : "off")));
		Console.WriteLine("> click stage 1");
		Device.Click(Device.StageButtons()[0]);
		Console.WriteLine("Cutscene playing: " + CinematicsMenu.Instance.cutsceneActive);
		Wait(4.5f);

		Hud();
		Wait(1);
		TutorialStep();
		Vector3 before = Player.Instance.transform.position;
		Console.WriteLine("> drag clockwise on the controller");
		Device.Drag(Device.Wheel(), 60, 90, -30, 6);
		Console.WriteLine("The drag moved the player from " + before + " to " + Player.Instance.transform.position);
		TutorialStep();
		Console.WriteLine("> drag counterclockwise on the controller");
		Device.Drag(Device.Wheel(), 60, -30, 90, 6);
		TutorialStep();
		Console.WriteLine("> hold still on the controller");
		Device.Hold(Device.Wheel(), 0.3f);
		TutorialStep();

		Console.WriteLine("> tap on empty space");
		Device.Tap(new Vector2(100, 400));
		Wait(1.5f);
		TutorialStep();
		Console.WriteLine("Player on " + Player.Instance.parentGear.name);

		Console.WriteLine("> hold Up arrow");
		Device.HoldUntil(KeyCode.UpArrow, () => ScoreBreakdownScreen.Instance.gameObject.activeSelf, 10);
		Hud();

		ScoreBreakdownScreen breakdown = ScoreBreakdownScreen.Instance;
		int stars = breakdown.star3.gameObject.activeSelf ? 3 : breakdown.star2.gameObject.activeSelf ? 2 : 1;
		Console.WriteLine("Score breakdown: " + breakdown.levelName.text + ", total " + breakdown.totalLabel.text + ", high score " + breakdown.highScoreLabel.text + ", stars " + stars);
		PrintKeys("1a_tintoy1", "1a_tintoyStars1", "1aTinToy", "watts");
	}

	static void Wait(float seconds)
	{
		EngineHost.Run(seconds);
		if (Application.loadedLevelName != scene)
		{
			scene = Application.loadedLevelName;
			Console.WriteLine("== scene " + scene);
		}
	}

	static void Press(Component target, string handler)
	{
		Console.WriteLine("> " + target.name + "." + handler);
		Device.Press(target, handler);
	}

	static void Hud()
	{
		Console.WriteLine("HUD: lives " + HealthIndicator.Instance.numLivesLabel.text + ", watts " + PickupManager.Instance.wattLabel.text + ", time " + TimeLabel.Instance.timeLabel.text);
	}

	static void TutorialStep()
	{
		Tutorial tutorial = Tutorial.Instance;
		string step = tutorial.clockwise ? "clockwise" : tutorial.counterclockwise ? "counterclockwise" : tutorial.stop ? "stop" : tutorial.jump ? "jump" : "done";
		Console.WriteLine("Tutorial step: " + step + ", popup " + (tutorial.popupBackground.gameObject.activeSelf ? "shown" : "hidden"));
	}

	static void PrintKeys(params string[] keys)
	{
		foreach (string key in keys)
			Console.WriteLine("Saved " + key + " = " + EncryptedPlayerPrefs.GetInt(key));
	}
}
