/*
 * Plays the assigned sound, then opens url, on each click.
 */
using UnityEngine;

public class ClickUrl : MonoBehaviour {

	public string url;
	public AudioClip sound;

	void OnClick() {
		SoundPlayer.Instance.Play(sound);
        Application.OpenURL(url);
	}
}
