using UnityEngine;

public class ExtraLifePickup : MonoBehaviour, Resettable
{
	public AudioClip pickupSound;
	
	/// <summary>
	/// The life and sound are granted before Collect is called.
	/// </summary>
	private void OnTriggerEnter(Collider otherCollider)
	{
		if (otherCollider.CompareTag("Player"))
		{
			Player.Instance.GainLife();
			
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
	
	/// <summary>
	/// PickupManager.ResetPickups calls this for each pickup collected since the list was last
	/// cleared.
	/// </summary>
	public void Reset()
	{
		gameObject.SetActive(true);
	}
}
