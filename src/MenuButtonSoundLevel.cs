/*
 * Copies the saved SFX volume into a button sound every frame.
 */
using UnityEngine;


public class MenuButtonSoundLevel : MonoBehaviour
{
	public UIButtonSound buttonAudio;
	
	private void Update()
	{
		this.buttonAudio.volume = EncryptedPlayerPrefs.GetFloat( "SFX" );
	}
}
