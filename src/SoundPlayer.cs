/*
 * Plays sound effects through the attached AudioSource. Awake keeps the first instance in the
 * static Instance field and destroys any later component. Volume comes from the stored SFX
 * preference, which is read in Awake and read again every frame while the Menu level is loaded.
 * Every playback call catches exceptions and logs an error.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer: GameScript {
	public static SoundPlayer Instance;

	void Awake() {
		if (Instance != null) {
			//Destroy redundant SoundPlayers after the first one.
			Debug.LogError("Started the level with more than one SoundPlayer. Destroying one.");
			Destroy(this);
		} else {
			Instance = this;
		}


		audio.volume = EncryptedPlayerPrefs.GetFloat("SFX");
	}

	public void Play(AudioClip clip) {
		try {
			audio.PlayOneShot(clip);
		} catch (System.Exception e) {
			Debug.LogError("Sound Clip null or unavailable.");
		}
	}

	public void Play(AudioClip clip, float volume) {
		try {
			audio.PlayOneShot(clip, volume);
		} catch (System.Exception e) {
			Debug.LogError("Sound Clip null or unavailable.");
		}
	}

	public void PlayProximity(AudioClip clip, Transform location) {
		PlayProximity(clip, location, 30);
	}

	public void PlayProximity(AudioClip clip, Transform location, float dropoff) {
		try {
			// Volume scales inversely with distance to the main camera. With the default dropoff
			// of 30, a distance of 60 gives 0.5 and a distance of 15 gives 2.
			float multiplier = dropoff / Vector3.Distance(location.position, Camera.main.transform.position);
			audio.PlayOneShot(clip, multiplier);
		} catch (System.Exception e) {
			Debug.LogError("Sound Clip null or unavailable.");
		}
	}

	void Update() {
		if (Application.loadedLevelName.Equals("Menu")) {
			audio.volume = EncryptedPlayerPrefs.GetFloat("SFX");
		}
	}

}
