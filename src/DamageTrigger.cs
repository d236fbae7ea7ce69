/*
 * Damages the Player each time the CollisionTrigger base activates this trigger, at most once per
 * damagePeriod, timed from the Player's latest entry. Start and end sounds play at damageVolume.
 */
using UnityEngine;

public class DamageTrigger : CollisionTrigger
{
	// Damage-Over-Time
	public int damageAmount = 1;
	public float damageVolume = 1f;
	public float damagePeriod;
	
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
	
	protected override void OnActivateAction()
	{
		// Moving the timer up to the latest entry makes each new contact wait a full period before
		// its first hit; an entry at 5 s with a period of 1 gives hits at 6, 7 and so on.
		if (lastDamageEvent < lastEnteredEvent)
		{
			lastDamageEvent = lastEnteredEvent;
		}
	
		// With damagePeriod at its default of 0, every activation deals damage.
		if(Time.time - lastDamageEvent >= damagePeriod)
		{
			lastDamageEvent = Time.time;
			
			player.TakeDamage(damageAmount);
		}
	}
	
	/// <summary>
	/// Restores the values captured in Start and clears the timer.
	/// </summary>
	public void Reset()
	{
		lastDamageEvent = float.MinValue;
		damageAmount = initialDamageAmount;
		damagePeriod = initialDamagePeriod;
	}
	
	public override void OnCollisionEnter (Collision col)
	{
		if (col.collider.GetComponent<Player>())
		{
			// Set the timer
			base.OnCollisionEnter(col);
			
			// Play the sound
			SoundPlayer.Instance.Play(startSound, damageVolume);
			
			// Play the audio from the Damage Trigger (may be null)
			if (audio)
			{
				audio.Play();
			}
		}
	}
	
	public override void OnCollisionExit (Collision col)
	{
		// The base exit handling runs for every collider, before the Player filter.
		base.OnCollisionExit(col);
		
		if (!col.collider.GetComponent<Player>())
			return;
			
		if (audio)
		{
			audio.Stop();
		}
		
		SoundPlayer.Instance.Play(endSound, damageVolume);
	}
}
