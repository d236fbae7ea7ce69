using UnityEngine;
using System.Collections;

/// <summary>
/// The sounds of a bomb level's explosions, played in turn at an interval. Start is public so that a
/// respawn starts them over from the first.
/// </summary>
public class ExplosionSounds : MonoBehaviour
{
	public AudioClip[] sounds;
	public float interval = 1;
	public float volume = 1;

	public void Start()
	{
		StopAllCoroutines();
		StartCoroutine(PlaySounds());
	}

	IEnumerator PlaySounds()
	{
		for (int i = 0; i < sounds.Length; i++)
		{
			yield return new WaitForSeconds(interval);
			SoundPlayer.Instance.Play(sounds[i], volume);
		}
	}
}
