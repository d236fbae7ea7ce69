/*
 * Message popup holding one callback: Yes plays a sound, runs the callback if set and then hides;
 * No hides without calling it.
 */
using UnityEngine;

public class YesNoPopup : MonoBehaviour {
	public System.Action callback;
	public UILabel messageLabel;
	
	public void Show(string text, System.Action callback) {
		messageLabel.text = text;
		// Replaces any earlier callback.
		this.callback = callback;
		this.gameObject.SetActive(true);	
	}
	
	public void OnYesClicked() {
        SoundPlayer.Instance.Play(StoreMenu.Instance.buttonSound);
		if (callback != null)
			callback();
		
		this.gameObject.SetActive(false);
	}
	
	public void OnNoClicked() {
        SoundPlayer.Instance.Play(StoreMenu.Instance.buttonSound);
		this.gameObject.SetActive(false);
	}
}
