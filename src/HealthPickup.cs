using UnityEngine;

public class HealthPickup : MonoBehaviour, Resettable
{
	public AudioClip pickupSound;
	public int healthValue = 3;
	
	void OnTriggerEnter(Collider otherCollider)
	{
		// At full health the pickup is ignored, so it stays active and is not recorded for reset.
		if (otherCollider.CompareTag("Player") && !Player.Instance.AtFullHealth())
		{
			Player.Instance.RestoreHealth (healthValue);
			
			SoundPlayer.Instance.audio.PlayOneShot(pickupSound, 0.5f);
			
			// Record the collection with the manager
			bool deactivate = PickupManager.Instance.Collect(this);
			
			// Deactivate gameObject so it can be activated at the checkpoint
			if (deactivate)
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	public void Reset()
	{
		gameObject.SetActive(true);
	}
}
