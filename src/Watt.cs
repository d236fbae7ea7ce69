/*
 * A collectible that, the first time a Player-tagged collider enters, plays its sound, awards a
 * bonus for values 5 or 10 and registers with PickupManager. If Collect returns true, it disables
 * any AnimatedSprite and steps through burstMaterials before deactivating. Reset restores the
 * material, position, flags and sprite so the pickup can be collected again.
 */
using UnityEngine;

public class Watt : MonoBehaviour, Resettable {
	public int wattValue = 1;
	public float burstFrameRate;
	public Material[] burstMaterials;
	public AudioClip pickupSound;
	
	private Material originalMaterial;
	private bool bursting;
	private int burstFrameIndex;
	private float secondsPerBurstFrame;
	private float lastFrameTime;
	private Vector3 initialPosition;
	private bool collected = false;
	
	void Start() {
		// sharedMaterial is read so that Start does not create a per-object material copy, and
		// Reset assigns this value back.
		originalMaterial = renderer.sharedMaterial;
		secondsPerBurstFrame = 1.0f / burstFrameRate;
		initialPosition = transform.position;
	}
	
	/// <summary>
	/// Re-enables the sprite each time the object is reactivated, because collection disables it.
	/// </summary>
	void OnEnable() {
		AnimatedSprite animatedSprite = GetComponent<AnimatedSprite>();
		if (animatedSprite) {
			animatedSprite.enabled = true;
		}
	}
	
	void OnTriggerEnter(Collider otherCollider) {
		if (collected) {
			// Sometimes OnTriggerEnter can be called twice before OnTriggerExit is called, so
			// make sure this is the first time before processing collection.
			return;
		} 
	
		if (otherCollider.CompareTag("Player")) {
			collected = true;
			SoundPlayer.Instance.audio.PlayOneShot(pickupSound, 0.5f);
			
			// Other values, including the default 1, award no bonus here.
			if (wattValue == 5) {
				Player.Instance.AwardBonus(5);
			} else if (wattValue == 10) {
				Player.Instance.AwardBonus(10);
			}
			
			// If Collect returns false, no burst runs and the object stays visible with collected
			// set, so it cannot be picked up again until Reset.
			bursting = PickupManager.Instance.Collect(this);
			
			if (bursting) {
				renderer.material = burstMaterials[0];
				lastFrameTime = Time.time;
				
				AnimatedSprite animatedSprite = GetComponent<AnimatedSprite>();
				if (animatedSprite) {
					animatedSprite.enabled = false;
				}
			}
		}
	}	
	
	void Update() {
		if (bursting && lastFrameTime + secondsPerBurstFrame < Time.time) {
			burstFrameIndex++;
			if (burstFrameIndex >= burstMaterials.Length) {
				gameObject.SetActive(false);
			} else {
				renderer.material = burstMaterials[burstFrameIndex];
				lastFrameTime = Time.time;
			}
		}
	}
	
	public void Reset() {
		gameObject.SetActive(true);
		renderer.material = originalMaterial;
		bursting = false;
		collected = false;
		burstFrameIndex = 0;
		transform.position = initialPosition;
		AnimatedSprite animatedSprite = GetComponent<AnimatedSprite>();
		if (animatedSprite) {
			animatedSprite.enabled = true;
		}
	}
}
