/*
 * Controls the level-complete screen through a singleton set in Awake. Awake also hides the screen
 * and packs the five rows of name and score labels and their star sprites into arrays. Each button
 * restores Time.timeScale to 1 before loading a scene, because the time scale is global and would
 * otherwise carry into the next scene. OnNextLevelButtonClicked maps the current scene to the next
 * one and records unlocks in EncryptedPlayerPrefs. At the end of a stage it sends the player to
 * the Menu scene with a cutscene number and the level that should follow the cutscene.
 */
using UnityEngine;


public class LevelCompleteScreen : MonoBehaviour
{
	/// <summary>
	/// This is assigned only in Awake, so Instance returns null until this object has woken and
	/// does no lookup of its own.
	/// </summary>
	private static LevelCompleteScreen _instance;
	
	public UIPanel levelCompletePanel;
	public UIPanel scoreBreakdownPanel;
	public UILabel levelCompleteLabel;
	
	/// <summary>
	/// These are the inspector slots for rows one to five. Awake copies them into the arrays below
	/// in order, so index 0 is row 1.
	/// </summary>
	public UILabel name1;
	public UILabel name2;
	public UILabel name3;
	public UILabel name4;
	public UILabel name5;
	
	public UILabel score1;
	public UILabel score2;
	public UILabel score3;
	public UILabel score4;
	public UILabel score5;
	
	/// <summary>
	/// Each row has three filled-star sprites and three empty-star sprites.
	/// </summary>
	public UISprite score1Star1;
	public UISprite score1Star2;
	public UISprite score1Star3;
	public UISprite score1NoStar1;
	public UISprite score1NoStar2;
	public UISprite score1NoStar3;
	
	public UISprite score2Star1;
	public UISprite score2Star2;
	public UISprite score2Star3;
	public UISprite score2NoStar1;
	public UISprite score2NoStar2;
	public UISprite score2NoStar3;
	
	public UISprite score3Star1;
	public UISprite score3Star2;
	public UISprite score3Star3;
	public UISprite score3NoStar1;
	public UISprite score3NoStar2;
	public UISprite score3NoStar3;
	
	public UISprite score4Star1;
	public UISprite score4Star2;
	public UISprite score4Star3;
	public UISprite score4NoStar1;
	public UISprite score4NoStar2;
	public UISprite score4NoStar3;
	
	public UISprite score5Star1;
	public UISprite score5Star2;
	public UISprite score5Star3;
	public UISprite score5NoStar1;
	public UISprite score5NoStar2;
	public UISprite score5NoStar3;
	
	/// <summary>
	/// Awake rebuilds these from the numbered fields, so anything assigned here in the inspector is
	/// replaced.
	/// </summary>
	public UILabel[] scores;
	public UILabel[] names;
	
	public UISprite[] stars1;
	public UISprite[] noStars1;
	public UISprite[] stars2;
	public UISprite[] noStars2;
	public UISprite[] stars3;
	public UISprite[] noStars3;
	public UISprite[] stars4;
	public UISprite[] noStars4;
	public UISprite[] stars5;
	public UISprite[] noStars5;
	
	/// <summary>
	/// The index is stars[row][star], with rows 0 to 4 and stars 0 to 2; for example, stars[1][2]
	/// is score2Star3. Both arrays hold values only after Awake has run.
	/// </summary>
	public UISprite[][] stars;
	public UISprite[][] noStars;
	
	public UIPanel loadingScreen;
	
	/// <summary>
	/// These are the sprite names of the sixteen levels in play order. They differ from the scene
	/// names used below; for example, the sprite 1aTinToy corresponds to the scene 1a_tintoy.
	/// </summary>
	private string[] levelNames = new string[] 
			{"1aTinToy", "1bMusicBox", "1cCarousel", "2aGrandfatherClock", "2bRecordPlayer", "2cSewingMachine", "3aPrintingPress", "3bGenerator", "3cIncinerator", "4aBoobyTrap", "4bAirplane", "4cTrain", "5aTank", "5bSubmarine", "5cBomb", "5dSabotage"};
	
	/// <summary>
	/// Any matching branch in OnNextLevelButtonClicked sets this, so the Menu fallback applies only
	/// when the current scene matched none of them.
	/// </summary>
	private bool levelNameSet;
	
	#region Properties
	public static LevelCompleteScreen Instance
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
		// Deactivating its own object does not stop the rest of Awake, so the arrays below are
		// still built while the screen starts hidden.
		NGUITools.SetActive(this.levelCompleteLabel.gameObject, false);
		NGUITools.SetActive(this.gameObject, false);
		
		this.scores = new UILabel[] { this.score1, this.score2, this.score3, this.score4, this.score5 };
		this.names = new UILabel[] { this.name1, this.name2, this.name3, this.name4, this.name5 };
		
		this.stars1 = new UISprite[] { this.score1Star1, this.score1Star2, this.score1Star3};
		this.noStars1 = new UISprite[] { this.score1NoStar1, this.score1NoStar2, this.score1NoStar3};
		
		this.stars2 = new UISprite[] { this.score2Star1, this.score2Star2, this.score2Star3};
		this.noStars2 = new UISprite[] { this.score2NoStar1, this.score2NoStar2, this.score2NoStar3};
		
		this.stars3 = new UISprite[] { this.score3Star1, this.score3Star2, this.score3Star3};
		this.noStars3 = new UISprite[] { this.score3NoStar1, this.score3NoStar2, this.score3NoStar3};
		
		this.stars4 = new UISprite[] { this.score4Star1, this.score4Star2, this.score4Star3};
		this.noStars4 = new UISprite[] { this.score4NoStar1, this.score4NoStar2, this.score4NoStar3};
		
		this.stars5 = new UISprite[] { this.score5Star1, this.score5Star2, this.score5Star3};
		this.noStars5 = new UISprite[] { this.score5NoStar1, this.score5NoStar2, this.score5NoStar3};

		this.stars = new UISprite[][] { this.stars1, this.stars2, this.stars3, this.stars4, this.stars5};
		this.noStars = new UISprite[][] { this.noStars1, this.noStars2, this.noStars3, this.noStars4, this.noStars5};
	
	}
	
	private void OnMenuButtonClicked()
	{
		NGUITools.SetActive(this.levelCompletePanel.gameObject, false);
		Time.timeScale = 1;
		
		// Sends the player back to the Menu scene by name.
		Application.LoadLevel("Menu");
	}
	
	private void OnReplayButtonClicked()
	{
		NGUITools.SetActive(this.levelCompletePanel.gameObject, false);
		Time.timeScale = 1;
		
		//reload level
		Application.LoadLevel( Application.loadedLevel );
	}
	
	/// <summary>
	/// Each branch is a separate if, not an else-if, but the scene names are distinct, so at most
	/// one branch matches. A matching branch names the next scene. If that scene is not yet
	/// unlocked, it sets the scene's Unlocked key to 1 and stores the scene name under
	/// levelunlocked, which LevelUnlockScreen's Awake plays once and then clears.
	/// </summary>
	private void OnNextLevelButtonClicked()
	{
		string nextLevelName = string.Empty;
		// Trace for the first clear of 1a_tintoy: nextLevelName becomes 1b_musicbox,
		// 1b_musicboxUnlocked is set to 1 and levelunlocked is set to 1b_musicbox. On a replay the
		// flag is already 1, so only nextLevelName is set and no unlock animation is queued.
		if (Application.loadedLevelName.Equals("1a_tintoy"))
		{
			nextLevelName = "1b_musicbox";
			 if (EncryptedPlayerPrefs.GetInt("1b_musicboxUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "1b_musicbox");
				EncryptedPlayerPrefs.SetInt("1b_musicboxUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("1b_musicbox"))
		{
			nextLevelName = "1d_carousel";
			 if (EncryptedPlayerPrefs.GetInt("1d_carouselUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "1d_carousel");
				EncryptedPlayerPrefs.SetInt("1d_carouselUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		
		if (Application.loadedLevelName.Equals("1d_carousel"))
		{
			// This is a stage end. Instead of loading the next level directly, it loads Menu and
			// stores a cutscene number with the level to continue to. The numbers run from 2 here
			// up to 6 after 5C_bomb.
			nextLevelName = "Menu";
			EncryptedPlayerPrefs.SetInt("playcutscene", 2);
			EncryptedPlayerPrefs.SetString("cutsceneNextLevel", "2d_grandfatherclock");
			if (EncryptedPlayerPrefs.GetInt("2d_grandfatherclockUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "2d_grandfatherclock");
				EncryptedPlayerPrefs.SetInt("2d_grandfatherclockUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("2d_grandfatherclock"))
		{
			nextLevelName = "2b_recordplayer";
			 if (EncryptedPlayerPrefs.GetInt("2b_recordplayerUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "2b_recordplayer");
				EncryptedPlayerPrefs.SetInt("2b_recordplayerUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("2b_recordplayer"))
		{
			nextLevelName = "2c_SewingMachine_New";
			 if (EncryptedPlayerPrefs.GetInt("2c_SewingMachine_NewUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "2c_SewingMachine_New");
				EncryptedPlayerPrefs.SetInt("2c_SewingMachine_NewUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("2c_SewingMachine_New"))
		{
			nextLevelName = "Menu";
			EncryptedPlayerPrefs.SetInt("playcutscene", 3);
			EncryptedPlayerPrefs.SetString("cutsceneNextLevel", "3b_printingpress");
			if (EncryptedPlayerPrefs.GetInt("3b_printingpressUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "3b_printingpress");
				EncryptedPlayerPrefs.SetInt("3b_printingpressUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("3b_printingpress"))
		{
			nextLevelName = "3b_generator";
			if (EncryptedPlayerPrefs.GetInt("3b_generatorUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "3b_generator");
				EncryptedPlayerPrefs.SetInt("3b_generatorUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("3b_generator"))
		{
			nextLevelName = "3d_incinerator";
			 if (EncryptedPlayerPrefs.GetInt("3d_incineratorUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "3d_incinerator");
				EncryptedPlayerPrefs.SetInt("3d_incineratorUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("3d_incinerator"))
		{
			nextLevelName = "Menu";
			EncryptedPlayerPrefs.SetInt("playcutscene", 4);
			EncryptedPlayerPrefs.SetString("cutsceneNextLevel", "3c_boobytrap");
			if (EncryptedPlayerPrefs.GetInt("3c_boobytrapUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "3c_boobytrap");
				EncryptedPlayerPrefs.SetInt("3c_boobytrapUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("3c_boobytrap"))
		{
			nextLevelName = "4b_airplane";
			 if (EncryptedPlayerPrefs.GetInt("4b_airplaneUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "4b_airplane");
				EncryptedPlayerPrefs.SetInt("4b_airplaneUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("4b_airplane"))
		{
			nextLevelName = "4d_train";
			 if (EncryptedPlayerPrefs.GetInt("4d_trainUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "4d_train");
				EncryptedPlayerPrefs.SetInt("4d_trainUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("4d_train"))
		{
			 nextLevelName = "Menu";
			EncryptedPlayerPrefs.SetInt("playcutscene", 5);
			EncryptedPlayerPrefs.SetString("cutsceneNextLevel", "5A_tank");
			 if (EncryptedPlayerPrefs.GetInt("5A_tankUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "5A_tank");
				EncryptedPlayerPrefs.SetInt("5A_tankUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("5A_tank"))
		{
			nextLevelName = "5B_submarine";
			 if (EncryptedPlayerPrefs.GetInt("5B_submarineUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "5B_submarine");
				EncryptedPlayerPrefs.SetInt("5B_submarineUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("5B_submarine"))
		{
			nextLevelName = "5C_bomb";
			 if (EncryptedPlayerPrefs.GetInt("5C_bombUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "5C_bomb");
				EncryptedPlayerPrefs.SetInt("5C_bombUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("5C_bomb"))
		{
			 nextLevelName = "Menu";
			EncryptedPlayerPrefs.SetInt("playcutscene", 6);
			EncryptedPlayerPrefs.SetString("cutsceneNextLevel", "5D_sabotage");
			if (EncryptedPlayerPrefs.GetInt("5D_sabotageUnlocked") != 1)
			{
				EncryptedPlayerPrefs.SetString("levelunlocked", "5D_sabotage");
				EncryptedPlayerPrefs.SetInt("5D_sabotageUnlocked", 1);
			}
			 this.levelNameSet = true;
		}
		if (Application.loadedLevelName.Equals("5D_sabotage"))
		{
			// After the last level, the player goes to Credits with the EndCredits flag set.
			// levelunlocked is cleared so no unlock animation is left pending.
			EncryptedPlayerPrefs.SetInt("EndCredits", 1);
			nextLevelName = "Credits";
			EncryptedPlayerPrefs.SetString("levelunlocked", string.Empty);
			 this.levelNameSet = true;
		}
		// A scene outside the chain, or any scene not listed, falls back to Menu.
		if (!levelNameSet)
		{
			nextLevelName = "Menu";
		}
		// The flag is reset so a later call on this same instance does not inherit it.
		levelNameSet = false;
		
		NGUITools.SetActive(this.levelCompletePanel.gameObject, false);
        Time.timeScale = 1;
		//unlock next level and load it.
		NGUITools.SetActive(this.loadingScreen.gameObject, true);
        Application.LoadLevel( nextLevelName );
	}
	
	//method to go to the store on a screen without a game object for it in the scene
	public void OnStoreButtonClicked()
	{
		// Opens the store by activating the StoreContainer's content object directly.
		StoreContainer.Instance.content.SetActive(true);
	}
}
