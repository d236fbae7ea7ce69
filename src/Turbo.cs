/*
 * A pickup that, when a Player-tagged collider enters, plays an optional sound, registers with
 * PickupManager and raises the player's max speed for duration. It then steps through
 * burstMaterials one interval at a time before hiding itself, and Reset restores it for reuse.
 */
using UnityEngine;

public class Turbo : MonoBehaviour, Resettable {
	public float newMaxSpeed;
	public float duration;
	public float burstFrameRate;
	public Material[] burstMaterials;
	public AudioClip pickupSound;

	private Material originalMaterial;
	private bool bursting;
	private int burstFrameIndex;
	private float secondsPerBurstFrame;
	private float lastFrameTime;
	
	void Start() {
		originalMaterial = renderer.material;
		// A burstFrameRate of 0 gives an infinite interval, so the burst would never advance.
		secondsPerBurstFrame =  1.0f / burstFrameRate;
	}
	
	void OnTriggerEnter(Collider otherCollider) {
		if (otherCollider.CompareTag("Player")) {
			if (pickupSound) {
				SoundPlayer.Instance.Play(pickupSound, 0.5f);
			}
			
					
			PickupManager.Instance.Collect(this);
			Player.Instance.BoostSpeed(newMaxSpeed, duration);
			bursting = true;
			
			renderer.material = burstMaterials[0];
			lastFrameTime = Time.time;
		}
	}
	
	void Update() {
		// The frame advances only after a full interval: a rate of 10 gives 0.1 s per material,
		// and after the last one the object is deactivated.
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
		burstFrameIndex = 0;
	}
}
