/*
 * Polls the player each frame and fires OnActivate once per return to life; the flag starts true,
 * so nothing fires at level start.
 */
using UnityEngine;

public abstract class ReviveTrigger : ScriptTrigger
{
	public Player player;
	
	protected bool playerRevived = true;
	
	void Start()
	{
		if (player == null)
		{
			Debug.LogWarning ("Player not hooked up to ReviveTrigger on object: " + gameObject.name);
		}
	}
	
	void Update()
	{
		if (!playerRevived && player.Alive)
		{
			playerRevived = true;
			OnActivate();
		}
		
		if (!player.Alive)
		{
			playerRevived = false;
		}
	}
}
