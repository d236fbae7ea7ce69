/*
 * Kills the colliding object only if it is the Player registered in Globals, sending it Die and
 * playing killSound.
 */
using UnityEngine;

public class KillOnContactTrigger : VerboseCollisionTrigger
{
	public AudioClip killSound;
	public float soundVolume = 1f;
	
	protected override void OnActivateAction (Collision collision)
	{
		Player player = (Player) Globals.GetVariable("Player");
		if (player != null && collision.gameObject == player.gameObject)
		{
			collision.gameObject.SendMessage("Die");
			SoundPlayer.Instance.Play(killSound, soundVolume);
		}
	}
}
