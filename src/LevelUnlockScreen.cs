using UnityEngine;
using System.Collections;

/// <summary>
/// On scene start, plays an animation for a level unlocked by the previous level-complete screen.
/// </summary>
public class LevelUnlockScreen : MonoBehaviour
{
	private static LevelUnlockScreen _instance;
	
	public UISprite sprite;
	public AudioClip unlockSound;
	
	public Level[] levels;
	
	#region Properties
	public static LevelUnlockScreen Instance
	{
		get
		{
			return _instance;
		}
	}
	#endregion
	
	private void Awake()
	{
		_instance = this;
		
		// The key is cleared whether or not a matching level is found, so the animation plays at
		// most once. If nothing is pending or nothing matches, the screen hides itself. A store
		// unlock ("next") is left for StageSelect.HandleUnlocks.
		string levelName = EncryptedPlayerPrefs.GetString( "levelunlocked" );
		if( !string.IsNullOrEmpty( levelName ) && levelName != "next" )
		{
			bool found = false;
			
			foreach( Level level in this.levels )
			{
				if( level.sceneName == levelName )
				{
					found = true;
					
					this.UnlockLevel( level.iconName );
					break;
				}
			}
			
			EncryptedPlayerPrefs.SetString( "levelunlocked", string.Empty );
			
			if( !found )
			{
				NGUITools.SetActive( this.gameObject, false );
			}
		}
		else
		{
			NGUITools.SetActive( this.gameObject, false );
		}
	}
	
	public void UnlockLevel( string spriteName )
	{
		StartCoroutine( DoLevelUnlock( spriteName ) );
	}
	
	/// <summary>
	/// Freezes the game during the reveal: wait 1 s, fade to white over 1 s, play the sound 0.5 s
	/// later, then hold 1.5 s. That is 3 s of real time before unfreezing.
	/// </summary>
	IEnumerator DoLevelUnlock( string spriteName )
	{
		Time.timeScale = 0;
		 
		NGUITools.SetActive( this.gameObject, true );
		
		this.sprite.spriteName = spriteName;
		this.sprite.MakePixelPerfect();
		
		yield return StartCoroutine( Wait( 1f ) );
		
		TweenColor.Begin( this.sprite.gameObject, 1f, Color.white );
		
		yield return StartCoroutine( Wait( 0.5f ) );
		
		SoundPlayer.Instance.Play( this.unlockSound );
		
		yield return StartCoroutine( Wait( 1.5f ) );
		 
		NGUITools.SetActive( this.gameObject, false );
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Counts real time, because WaitForSeconds would never finish while timeScale is 0.
	/// </summary>
	IEnumerator Wait( float seconds )
	{
		float startTime = Time.realtimeSinceStartup;
		
		while( startTime + seconds > Time.realtimeSinceStartup )
		{
			yield return null;
		}
	}
}
