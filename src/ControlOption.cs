/*
 * Stores the left or right control choice from two checkboxes in ControlLeft, as 1 or 0.
 */
using UnityEngine;

public class ControlOption : MonoBehaviour {

	public UICheckbox checkLeft;
	public UICheckbox checkRight;
    public bool startup = true;

	// Use this for initialization
	void Start () {
        // Any stored value other than 1, including 0, checks the right box.
        if (EncryptedPlayerPrefs.GetInt("ControlLeft") == 1) checkLeft.isChecked = true;
        else checkRight.isChecked = true;
	}

	void OnActivateLeft(bool active) {
        if (active) {
            // startup mutes only the first activation; after that, every choice plays the button
            // sound.
            if (!startup) SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
            startup = false;
            EncryptedPlayerPrefs.SetInt("ControlLeft", 1);
        }
	}

	void OnActivateRight(bool active) {
        if (active) {
            if (!startup) SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
            startup = false;
            EncryptedPlayerPrefs.SetInt("ControlLeft", 0);
        }
	}
}
