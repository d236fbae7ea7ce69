using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a clean engine with the example's scenes registered, as the start does.
/// </summary>
public abstract class Play
{
	protected Play()
	{
		EngineHost.Reset();
		EngineHost.LogToConsole = false;
		Scenes.Register();
		EngineHost.SetScreen(800, 480, 160);
	}

	protected static void Load(string scene)
	{
		EngineHost.LoadScene(scene);
		EngineHost.Step();
	}
}
