/*
 * Deactivates the MusicLevel object found in the scene, plays the opening sound, then restores the
 * music after musicDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class PlayOpeningSound : MonoBehaviour
{
	public AudioClip sound;
	public float volume = 1;
	public float musicDelay;
	
	void Awake()
	{
		StartCoroutine(PlaySoundAndStartMusic());
	}
	
	IEnumerator PlaySoundAndStartMusic()
	{
		GameObject musicPlayer = FindObjectOfType<MusicLevel>().gameObject;
		musicPlayer.SetActive(false);
		
		// The sound waits one frame after the music is switched off.
		yield return null;
		SoundPlayer.Instance.Play(sound, volume);
		
		
		yield return new WaitForSeconds(musicDelay);
		musicPlayer.SetActive(true);
	}
}
