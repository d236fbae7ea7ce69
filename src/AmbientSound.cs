/*
 * Plays an ambient clip either through this object's AudioSource or as a one-shot through
 * SoundPlayer repeated every interval seconds; it starts at once without a start checkpoint,
 * otherwise when that checkpoint is fully charged, and stops when the stop checkpoint is.
 */
using UnityEngine;
using System.Collections;

public class AmbientSound : MonoBehaviour
{
	public AudioClip sound;
	public float interval;
	public float volume;
	public Checkpoint StartTrigger, StopTrigger;
	
	bool started = false;
	
	void Start()
	{
		if(StartTrigger == null)
			StartCoroutine(PlaySoundAtInterval(sound, volume, interval));
	}
	
	IEnumerator PlaySoundAtInterval(AudioClip sound, float volume, float interval)
	{
		while(true)
		{
			SoundPlayer.Instance.Play(sound, volume);
			
			yield return new WaitForSeconds(interval);
		}
	}
	
	public virtual void Update()
	{
		if(StopTrigger && StopTrigger.fullyCharged)
		{
			StopAllCoroutines();
			if(audio)
				audio.Stop();
			// Disabling the component stops Update, so neither trigger can fire again.
			enabled = false;
		}
		
		if(StartTrigger && StartTrigger.fullyCharged && !started)
		{
			started = true;
			if(audio)
			{
				audio.clip = sound;
				audio.Play();
			}
			else
				StartCoroutine(PlaySoundAtInterval(sound, volume, interval));
		}
	}
}
