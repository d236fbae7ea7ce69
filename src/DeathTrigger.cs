/*
 * Polls the player every frame and fires OnActivate once per death, rearming only after the player
 * is alive again.
 */
using UnityEngine;

public abstract class DeathTrigger : ScriptTrigger
{
	public Player player;
	
	protected bool playerDied;
	
	void Start()
	{
		if (player == null)
		{
			Debug.LogWarning ("Player not hooked up to DeathTrigger on object: " + gameObject.name);
		}
	}
	
	void Update()
	{
		if (!playerDied && !player.Alive)
		{
			playerDied = true;
			OnActivate();
		}
		
		if (player.Alive)
		{
			playerDied = false;
		}
	}
}
