/*
 * Keeps the SFX volume in encrypted prefs in step with a slider, loading it on wake and saving
 * each change.
 */
using UnityEngine;

public class SFXAdjustment : MonoBehaviour {

	public UISlider slider;

	void Awake() {

		// Only on first run: sets the volume to 1 and marks it as set.
		if (EncryptedPlayerPrefs.GetInt ("SFXInitialized") == 0) {
			EncryptedPlayerPrefs.SetFloat ("SFX", 1f);
			EncryptedPlayerPrefs.SetInt ("SFXInitialized", 1);
		}

		slider.sliderValue = EncryptedPlayerPrefs.GetFloat ("SFX");
	}


	void OnSliderChange(float volume) {

		EncryptedPlayerPrefs.SetFloat ("SFX", volume);
	}

	
}
