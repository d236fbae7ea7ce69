/*
 * Keeps the music volume at the stored Music setting times musicVolume, refreshed every half
 * second, and with a start checkpoint holds the music until it is fully charged plus
 * StartTriggerDelay seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class MusicLevel : GameScript 
{
	public float musicVolume = .22f;
	
	public Checkpoint StartTrigger;
	public float StartTriggerDelay;
	
	private bool started;
	
	void Awake()
	{
		audio.volume = EncryptedPlayerPrefs.GetFloat("Music") * musicVolume;
		StartCoroutine(SetVolumeAtInterval(.5f));
		
		if(StartTrigger)
		{
			audio.Stop();
		}
	}
	
	IEnumerator WaitAndPlayMusic(float waitDuration)
	{
		yield return new WaitForSeconds(waitDuration);
		
		audio.Play();
	}
	
	void Update()
	{
		if(!started && StartTrigger && StartTrigger.fullyCharged)
		{
			StartCoroutine(WaitAndPlayMusic(StartTriggerDelay));
			// Without this flag a new delayed play would start every frame while the checkpoint
			// stays charged.
			started = true;
		}
	}
	
	IEnumerator SetVolumeAtInterval(float interval)
	{
		while(true)
		{
			// Example: a setting of 0.5 with musicVolume 0.22 gives volume 0.11.
			audio.volume = EncryptedPlayerPrefs.GetFloat("Music") * musicVolume;
			yield return new WaitForSeconds(interval);
		}
	}
}
