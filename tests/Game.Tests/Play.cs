using System.Reflection;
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

		// What lives in statics outlives a test as it outlives a scene: no pointer has touched the
		// screen yet, and the plug-ins' events drop the handlers of earlier tests' objects.
		UICamera.lastTouchPosition = Vector2.zero;
		foreach (System.Type plugin in new[] { typeof(GoogleIABManager), typeof(Prime31.FacebookManager) })
			foreach (FieldInfo field in plugin.GetFields(BindingFlags.Public | BindingFlags.Static))
				field.SetValue(null, null);
	}

	protected static void Load(string scene)
	{
		EngineHost.LoadScene(scene);
		EngineHost.Step();
	}
}
