/*
 * Damages the Player while a collider carrying a Player component touches this object. It can deal
 * one hit on contact, then one hit of damageAmount every damagePeriod seconds. Start and end
 * sounds mark the contact.
 */
using UnityEngine;

public class DOTTrigger : ScriptTrigger {
	
	// Damage-Over-Time
	public int damageAmount = 1;
	public float damagePeriod = 2f;
	public bool damageOnEnter;
	protected int initialDamageAmount;
	protected float initialDamagePeriod;
	protected float lastDamageEvent = float.MinValue;
	
	protected Player player;
	
	public AudioClip startSound;
	public AudioClip endSound;
	
	//////////
	// METHODS
	//////////
	
	public void Start ()
	{
		initialDamageAmount = damageAmount;
		initialDamagePeriod = damagePeriod;
		
		// Damage always goes to this cached Player, not to the object that collided.
		player = (Player) Globals.GetVariable("Player");
		if (!player)
		{
			Debug.LogError ("Player variable is null in Globals.cs");
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		// Only colliders that carry a Player component get past this check.
		if (!col.collider.GetComponent<Player>())
			return;
		
		if (damageOnEnter)
		{
			player.TakeDamage(damageAmount);
		}
		
		// Restarting the timer on contact delays the first periodic hit by a full period; entering
		// at 10 s with a period of 2 gives hits at 12, 14 and so on.
		lastDamageEvent = Time.time;
		
		SoundPlayer.Instance.Play(startSound);
		
		if (audio)
		{
			audio.Play();
		}
	}
	
	void OnCollisionStay(Collision col)
	{
		if (!col.collider.GetComponent<Player>())
			return;
		
		if(Time.time - lastDamageEvent >= damagePeriod)
		{
			lastDamageEvent = Time.time;
			
			player.TakeDamage(damageAmount);
		}
	}
	
	void OnCollisionExit(Collision col)
	{
		if (!col.collider.GetComponent<Player>())
			return;
		
		if (audio)
		{
			audio.Stop();
		}
		
		SoundPlayer.Instance.Play(endSound);
	}
}
