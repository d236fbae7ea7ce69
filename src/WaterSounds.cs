using UnityEngine;

public class WaterSounds : MonoBehaviour {

	public AudioClip crossFade;
	private bool playingSounds;

	// Update is called once per frame
	void Update () {
		if (!playingSounds && Water.Underwater) { // Start the underwater sounds.
			audio.Play();
			audio.volume = 1;
			playingSounds = true;
		} else if (!Water.Underwater) { // Mute the underwater sounds.
			audio.volume = 0;
			playingSounds = false;
		} else if (!audio.isPlaying) {
			audio.Play();
			audio.PlayOneShot(crossFade);
		}


	}
}
