using UnityEngine;

public class MusicAdjustment : MonoBehaviour {
	public UISlider slider;

	// Use this for initialization
	void Awake () {
		// A separate flag is kept so that a saved volume of 0 is not reset to full.
		if(EncryptedPlayerPrefs.GetInt("MusicInitialized") == 0) {
			EncryptedPlayerPrefs.SetFloat("Music", 1f);
			EncryptedPlayerPrefs.SetInt("MusicInitialized", 1);
		}
		slider.sliderValue = EncryptedPlayerPrefs.GetFloat("Music");
	}
	
	void OnSliderChange( float volume ) {
		EncryptedPlayerPrefs.SetFloat("Music", volume);
		
	}
}
