using UnityEngine;

/// <summary>
/// Base of the game's scripts. isScriptActive is the switch that triggers and timed messages
/// ("Activate", "Deactivate") turn on and off; each script decides what it stops while off.
/// </summary>
public class GameScript : MonoBehaviour
{
	public bool isScriptActive = true;

	public virtual void Activate()
	{
		isScriptActive = true;
	}

	public virtual void Deactivate()
	{
		isScriptActive = false;
	}
}
