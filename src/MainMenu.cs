/*
 * Controls the main menu. The start button runs setupStageScreen, which enables stage buttons two
 * to five from saved unlock flags; stage one's button is never changed. After 0.15 seconds, the
 * waiting coroutine moves the camera to the stage panel, hides the main menu and calls
 * StageSelect.HandleUnlocks. The other buttons open the options panel, load Credits, quit or show
 * the store, and each plays the shared button sound first.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
	private static MainMenu _instance;
	
	public Transform stagePanel;
	
	public UIButton stageOneButton;
	public UIButton stageTwoButton;
	public UIButton stageThreeButton;
	public UIButton stageFourButton;
	public UIButton stageFiveButton;
	/// <summary>
	/// These hold the five stage display names and the sixteen scene names in the same order as the
	/// chain in LevelCompleteScreen.
	/// </summary>
	private string[] stageNames = new string[] { "Toy Shop", "Estate", "Factory", "Adventure", "War" };
	private string[] levelNames = new string[] { "1a_tintoy", "1b_musicbox", "1d_carousel", "2d_grandfatherclock", "2b_recordplayer", "2c_SewingMachine_New", "3b_printingpress", "3b_generator", "3d_incinerator", "3c_boobytrap", "4b_airplane", "4d_train", "5A_tank", "5B_submarine", "5C_bomb", "5D_sabotage" };
	
	public StageSelect stageSelectScreen;
	
	public UIPanel mainMenuPanel;
	public Transform optionsPanel;
	public Transform loadingPanel;
	public Transform levelPanel;
	public Transform levelPanel2;
	public UICamera nguiCamera;
	
	#region Properties
	public static MainMenu Instance
	{
		get
		{
			// This is a lazy lookup, like InputManager.Instance, and it repeats while no MainMenu
			// exists.
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof( MainMenu ) ) as MainMenu;
			}
			
			return _instance;
		}
	}
	#endregion
	
	//waits for the camera to finish moving before making next panel visible
	public IEnumerator waiting()
	{
		// WaitForSeconds uses scaled time, so this resumes only while Time.timeScale is above
		// zero.
		yield return new WaitForSeconds(0.15f);
		TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.stagePanel.position ) );
		NGUITools.SetActive(this.mainMenuPanel.gameObject, false);
		stageSelectScreen.HandleUnlocks();
	}
	
	//start button click-sound, moves the camera to the stage select panel
	private void OnStartButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		
		//calls method to update the unlocked levels
		setupStageScreen();
	}
	
	private void OnExitButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		Application.Quit();
	}
	
	private void OnOptionsButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.optionsPanel.position ) );
		
		//hide the main menu panel
		NGUITools.SetActive(this.mainMenuPanel.gameObject, false);
		
	}
	
	private void OnCreditsButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		
		//hide the main menu panel
		NGUITools.SetActive(this.mainMenuPanel.gameObject, false);
		TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.loadingPanel.position ) );
		Application.LoadLevel("Credits");
	}
	
	public void ShowStore()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		StoreContainer.Instance.content.SetActive(true);
	}
	
	public void setupStageScreen()
	{
		//check the players unlocked levels, if they haven't unlocked the first level of the new set, disable the button
		if (EncryptedPlayerPrefs.GetInt("2d_grandfatherclockUnlocked") <= 0)
		{
			stageTwoButton.isEnabled = false;
		}
		else
		{
			stageTwoButton.isEnabled = true;
		}
		
		if (EncryptedPlayerPrefs.GetInt("3b_printingpressUnlocked") <= 0)
		{
			stageThreeButton.isEnabled = false;
		}
		else
		{
			stageThreeButton.isEnabled = true;
		}
		
		if (EncryptedPlayerPrefs.GetInt("3c_boobytrapUnlocked") <= 0)
		{
			stageFourButton.isEnabled = false;
		}
		else
		{
			stageFourButton.isEnabled = true;
		}
		
		if (EncryptedPlayerPrefs.GetInt("5A_tankUnlocked") <= 0)
		{
			stageFiveButton.isEnabled = false;
		}
		else
		{
			stageFiveButton.isEnabled = true;
		}
		
		// This check runs after the per-stage checks, so unlockAll overrides them.
		if (EnterACodeMenu.Instance.unlockAll)
		{
			stageTwoButton.isEnabled = true;
			stageThreeButton.isEnabled = true;
			stageFourButton.isEnabled = true;
			stageFiveButton.isEnabled = true;
		}
		
		// The coroutine starts last, so the buttons are already set when the stage panel comes
		// into view.
		StartCoroutine(waiting());	
	}
}
