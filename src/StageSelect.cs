/*
 * Drives the stage and level select screens. Picking a stage the first time plays its cutscene,
 * tracked per stage by an openedStage key. Later picks show its levels on one of two button
 * panels, chosen by level count. ShowLevels fills each button's icon, enabled state and stars from
 * saved progress and moves the NGUI camera there. After a store purchase sets levelunlocked to
 * next, HandleUnlocks finds the first locked level and UnlockLevel animates it open. Start resumes
 * a cutscene requested through the playcutscene key.
 */
using UnityEngine;
using System.Collections;

public class StageSelect : MonoBehaviour {
	[System.Serializable]
	public class StarButtonSet {
		public UISprite[] stars;
	}
	
	private static StageSelect _instance;
	/// <summary>
	/// Found with FindObjectOfType on first access and cached. It is null if the scene has no
	/// StageSelect.
	/// </summary>
	public static StageSelect Instance {
		get {
			if( _instance == null ) {
				_instance = (StageSelect)FindObjectOfType( typeof( StageSelect ) );
			}
			return _instance;
		}
	}

	public Stage[] stages;
	public Transform levelPanel;
	public Transform levelPanel2;
	public UICamera nguiCamera;
	
	public UIButton[] panel1LevelButtons;
	public UIButton[] panel2LevelButtons;
	
	/// <summary>
	/// Set by ShowLevels to the panel it filled. UnlockLevel indexes into it afterwards, so
	/// ShowLevels must run first.
	/// </summary>
	private UIButton[] currentButtons;
	
	public UIPanel mainMenuPanel;
	public Transform stagePanel;
	public GameObject inputBlocker;
	
	public AudioClip buttonSound;
	
	public StarButtonSet[] panel1Stars;
	public StarButtonSet[] panel2Stars;
	
	public void HandleUnlocks()
	{
		// first check to see if level unlocked and if needed, enter so, on next time when screen is shown the lock will be gone
		string levelUnlocked = EncryptedPlayerPrefs.GetString("levelunlocked");
		
		// Scans stages in order and levels within each, skipping 1a_tintoy. It unlocks only the
		// first level whose Unlocked key is not 1, and the return stops the scan so one purchase
		// opens one level.
		if (levelUnlocked == "next")
		{
			for (int i = 0; i < stages.Length; i++) 
			{
				Stage stage = stages[i];
				
				for (int k = 0; k<stage.levels.Length; k++)
				{
					Level level = stage.levels[k];
					
					if (level.sceneName == "1a_tintoy")
						continue;
					
					if (EncryptedPlayerPrefs.GetInt(level.sceneName + "Unlocked") != 1)
					{
						StartCoroutine(UnlockLevel(level.sceneName));
						return;
					}
				}
				
			} // end for
		}
	}
	
	public void Start()
	{
		if (EncryptedPlayerPrefs.GetInt("playcutscene") != 0)
		{
			// playcutscene holds a stage index plus one, so 0 means no cutscene. Marking the stage
			// opened makes selecting it later show its levels instead of the cutscene.
			EncryptedPlayerPrefs.SetInt("openedStage"+(EncryptedPlayerPrefs.GetInt("playcutscene")-1), 1);
			NGUITools.SetActive( mainMenuPanel.gameObject, false );
			CinematicsMenu.Instance.OnCutsceneButtonPressed( EncryptedPlayerPrefs.GetInt("playcutscene")-1 );
			
			// if it's the last one
			if (EncryptedPlayerPrefs.GetInt("playcutscene") == 6)
				CinematicsMenu2.Instance.inGameCutscene = true;
			else
				CinematicsMenu.Instance.inGameCutscene = true;
		}
	}
	
	//Executed when the back button is clicked
	void OnBackButtonClicked() {
		SoundPlayer.Instance.Play( buttonSound );
		
		NGUITools.SetActive( mainMenuPanel.gameObject, true );
		nguiCamera.transform.position = Vector3.zero;
	}
	
	
	public void OnStageSelected( int stageIndex ) {
		SoundPlayer.Instance.Play( buttonSound );
		
		// On the first pick, the stage's cutscene plays and its first scene is saved under
		// cinematicStage. The openedStage flag sends later picks to ShowLevels.
		if( EncryptedPlayerPrefs.GetInt( "openedStage"+stageIndex) == 0 ) {
			CinematicsMenu.Instance.OnCutsceneButtonPressed( stageIndex );
			CinematicsMenu.Instance.stageSelectCutscene = true;
			EncryptedPlayerPrefs.SetString( "cinematicStage", stages[ stageIndex ].levels[ 0 ].sceneName );
			EncryptedPlayerPrefs.SetInt( "openedStage"+stageIndex, 1 );
		} else {
			ShowLevels( stages[ stageIndex ].levels );
		}
	}
	
	private void ShowLevels( Level[] levels ) {
		ShowLevels( levels, string.Empty );
	}
	
	private void ShowLevels( Level[] levels, string unlockedScene ) {
		// Stages with more than three levels use the second panel, so a 4-level stage uses
		// panel2LevelButtons and panel2Stars. The chosen arrays need at least levels.Length
		// entries.
		bool panel2 = levels.Length > 3;
		currentButtons = panel2? panel2LevelButtons : panel1LevelButtons;
		
		Vector3 panelPos = panel2? levelPanel2.position : levelPanel.position;
		for( int i = 0; i < levels.Length; i++ ) {
			UISprite sprite = currentButtons[ i ].tweenTarget.GetComponent<UISprite>();
			sprite.spriteName = levels[ i ].iconName;
			sprite.MakePixelPerfect();
			
			// A button is enabled if it is the first level, if the previous scene name plus 1
			// holds a value above 0, or if it was unlocked by purchase. The scene UnlockLevel is
			// animating is forced disabled so it can be opened after the delay. For example, level
			// 2 stays disabled while level 1's key is 0 and it has no Unlocked key.
			currentButtons[ i ].isEnabled = (i == 0 || EncryptedPlayerPrefs.GetInt( levels[ i - 1 ].sceneName + "1" ) > 0 ||
				EncryptedPlayerPrefs.GetInt( levels[ i ].sceneName + "Unlocked" ) > 0) &&
				levels[i].sceneName != unlockedScene;
			
			TweenColor tween = currentButtons[i].tweenTarget.GetComponent<TweenColor>();
			// Stops any running color tween and snaps the sprite to the tween's end color, so a
			// reused button does not keep a half-faded color.
			if( tween ) {
				tween.enabled = false;
				currentButtons[ i ].tweenTarget.GetComponent<UISprite>().color = tween.to;
			}
			
			int stars = EncryptedPlayerPrefs.GetInt( levels[ i ].sceneName + "Stars1" );
			StarButtonSet[] starContainers = panel2? panel2Stars : panel1Stars;
			for( int j = 0; j < starContainers[i].stars.Length; j++ ) {
				UISprite star = starContainers[i].stars[ j ];
				if( star ) {
					// Stars below the saved count show as filled. With 2 stored under Stars1 and
					// three sprites, sprites 0 and 1 become scorestar and sprite 2 staroutline.
					// Empty slots are skipped.
					star.spriteName = j < stars? "scorestar" : "staroutline";
				}
			}
		}
		
		nguiCamera.transform.position = panelPos;
	}
	
	private IEnumerator UnlockLevel( string levelToUnlock ) {
		// must be reset
		MainMenu.Instance.setupStageScreen();
		// Clearing levelunlocked before setting the Unlocked key keeps HandleUnlocks from starting
		// another unlock on a later call.
		EncryptedPlayerPrefs.SetString( "levelunlocked", string.Empty );
		EncryptedPlayerPrefs.SetInt( levelToUnlock + "Unlocked", 1 );
		
		// reset again - in case the cutscene level button is shown
		if (MainMenu.Instance)
			MainMenu.Instance.setupStageScreen();
		
		NGUITools.SetActive( mainMenuPanel.gameObject, false );
		
		foreach( Stage stage in stages ) {
			foreach( Level level in stage.levels ) {
				if( level.sceneName == levelToUnlock ) {
					inputBlocker.SetActive( true );
					ShowLevels( stage.levels, levelToUnlock );
					// The input blocker stays up through this one-second pause, then the button is
					// enabled. The level's array index matches its button because ShowLevels fills
					// buttons in level order.
					yield return new WaitForSeconds( 1.0f );
					currentButtons[ System.Array.IndexOf( stage.levels, level ) ].defaultColor = Color.white;
					currentButtons[ System.Array.IndexOf( stage.levels, level ) ].isEnabled = true;
					inputBlocker.SetActive( false );
					break;
				}
			}
		}
		yield break;
	}
} // END: Class
