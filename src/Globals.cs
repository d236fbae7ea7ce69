using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named variables of the running level and the level clock. The clock counts scaled time since the
/// level loaded; StoreTime marks it (a charged checkpoint) and ResetTime puts it back to that mark
/// (a respawn), so later readings go on from the mark. Game over stops it.
/// </summary>
public static class Globals
{
	private static Dictionary<string, object> variables = new Dictionary<string, object>();

	private static float storedTime;
	private static float resumedAt;
	private static object clockPlayer;
	private static bool stopped;

	/// <summary>
	/// The clock belongs to the level whose Player is stored under "Player"; a new level's Player
	/// starts it again from 0.
	/// </summary>
	public static float CurrentTime
	{
		get
		{
			checkLevel();
			return stopped ? storedTime : storedTime + Time.timeSinceLevelLoad - resumedAt;
		}
	}

	public static object GetVariable(string name)
	{
		object value;
		variables.TryGetValue(name, out value);
		return value;
	}

	public static void SetVariable(string name, object value)
	{
		variables[name] = value;
	}

	public static void StoreTime()
	{
		storedTime = CurrentTime;
		resumedAt = Time.timeSinceLevelLoad;
	}

	public static void ResetTime()
	{
		checkLevel();
		resumedAt = Time.timeSinceLevelLoad;
	}

	public static void OnGameOver()
	{
		storedTime = CurrentTime;
		stopped = true;
	}

	private static void checkLevel()
	{
		object player = GetVariable("Player");
		if (player != clockPlayer)
		{
			clockPlayer = player;
			storedTime = 0;
			resumedAt = 0;
			stopped = false;
		}
	}
}
