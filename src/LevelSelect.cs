/*
 * Runs the level-select panel for one stage, where four slot sprites show which stage's levels are
 * on display. Each slot button plays the button sound, snaps the NGUI camera to the loading panel,
 * and loads the scene that matches the slot's sprite name. If the sprite name matches no level,
 * the camera snaps back to the level panel and nothing loads. Every camera move uses TweenPosition
 * with zero duration. The target panel's world position is first converted into the local space of
 * the camera's parent. The cutscene button picks its cutscene from the first slot's sprite.
 */
using UnityEngine;
using System;

public class LevelSelect : MonoBehaviour
{
	public Transform stagePanel;
	public Transform loadingPanel;
	public Transform levelPanel;
	public UICamera nguiCamera;
	
	public UISprite levelOneSprite;
	public UISprite levelTwoSprite;
	public UISprite levelThreeSprite;
	public UISprite levelFourSprite;
	public UISprite cinematicSprite;
	
	private void OnBackButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		// A duration of 0 moves the camera at once. InverseTransformPoint is used because the
		// tween target is expressed in the parent's local space.
		TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.stagePanel.position ) );
	}
	
	//cutscene can play off levelselect button for some levels, the code will determin which cutscene
	private void OnCutsceneButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		// The first slot identifies the stage. Stages one to four set levelSelectCutscene, while
		// stage five sets levelSelect2Cutscene, and each then plays cutscene 0 to 4. An unmatched
		// sprite plays only the button sound.
		if (this.levelOneSprite.spriteName.Equals("1aTinToy"))
		{
			CinematicsMenu.Instance.levelSelectCutscene = true;
			CinematicsMenu.Instance.OnCutscene0ButtonClicked();
		}
		else if(this.levelOneSprite.spriteName.Equals("2aGrandfatherClock"))
		{
			CinematicsMenu.Instance.levelSelectCutscene = true;
			CinematicsMenu.Instance.OnCutscene1ButtonClicked();
		}
		else if(this.levelOneSprite.spriteName.Equals("3aPrintingPress"))
		{
			CinematicsMenu.Instance.levelSelectCutscene = true;
			CinematicsMenu.Instance.OnCutscene2ButtonClicked();
		}
		else if(this.levelOneSprite.spriteName.Equals("4aBoobyTrap"))
		{
			CinematicsMenu.Instance.levelSelectCutscene = true;
			CinematicsMenu.Instance.OnCutscene3ButtonClicked();
		}
		else if(this.levelOneSprite.spriteName.Equals("5aTank"))
		{
			CinematicsMenu.Instance.levelSelect2Cutscene = true;
			CinematicsMenu.Instance.OnCutscene4ButtonClicked();
		}
		
	}
	
	//level loads depend on which image is in the first slot.  If a level hasn't been unlocked yet, it shouldn't be able to be switched to.
	private void OnLevelOneButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		// The camera moves to the loading panel before the sprite is checked; the else branch
		// below undoes that move when no level matches.
		TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.loadingPanel.position ) );
		
		if (this.levelOneSprite.spriteName.Equals("1aTinToy"))
		{
			Application.LoadLevel("1a_tintoy");
		}
		else if(this.levelOneSprite.spriteName.Equals("2aGrandfatherClock"))
		{
			// Sprite names and scene names do not line up one to one. For example,
			// 2aGrandfatherClock loads 2d_grandfatherclock and 4aBoobyTrap loads 3c_boobytrap.
			// These scene names must match the chain in LevelCompleteScreen.
			Application.LoadLevel("2d_grandfatherclock");
		}
		else if(this.levelOneSprite.spriteName.Equals("3aPrintingPress"))
		{
			Application.LoadLevel("3b_printingpress");
		}
		else if(this.levelOneSprite.spriteName.Equals("4aBoobyTrap"))
		{
			Application.LoadLevel("3c_boobytrap");
		}
		else if(this.levelOneSprite.spriteName.Equals("5aTank"))
		{
			Application.LoadLevel("5A_tank");
		}
		else
		{
			TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.levelPanel.position ) );
		}
	}
	
	private void OnLevelTwoButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.loadingPanel.position ) );
		
		if (this.levelTwoSprite.spriteName.Equals("1bMusicBox"))
		{
			Application.LoadLevel("1b_musicbox");
		}
		else if(this.levelTwoSprite.spriteName.Equals("2bRecordPlayer"))
		{
			Application.LoadLevel("2b_recordplayer");
		}
		else if(this.levelTwoSprite.spriteName.Equals("3bGenerator"))
		{
			Application.LoadLevel("3b_generator");
		}
		else if(this.levelTwoSprite.spriteName.Equals("4bAirplane"))
		{
			Application.LoadLevel("4b_airplane");
		}
		else if(this.levelTwoSprite.spriteName.Equals("5bSubmarine"))
		{
			Application.LoadLevel("5B_submarine");
		}
		else
		{
			TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.levelPanel.position ) );
		}
	}
	
	private void OnLevelThreeButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.loadingPanel.position ) );
		
		if (this.levelThreeSprite.spriteName.Equals("1cCarousel"))
		{
			Application.LoadLevel("1d_carousel");
		}
		else if(this.levelThreeSprite.spriteName.Equals("2cSewingMachine"))
		{
			Application.LoadLevel("2c_SewingMachine_New");
		}
		else if(this.levelThreeSprite.spriteName.Equals("3cIncinerator"))
		{
			Application.LoadLevel("3d_incinerator");
		}
		else if(this.levelThreeSprite.spriteName.Equals("4cTrain"))
		{
			Application.LoadLevel("4d_train");
		}
		else if(this.levelThreeSprite.spriteName.Equals("5cBomb"))
		{
			Application.LoadLevel("5C_bomb");
		}
		else
		{
			TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.levelPanel.position ) );
		}
	}
	
	private void OnLevelFourButtonClicked()
	{
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.loadingPanel.position ) );
		// Only 5dSabotage maps to the fourth slot; any other sprite sends the camera back to the
		// level panel.
		if(this.levelFourSprite.spriteName.Equals("5dSabotage"))
		{
			Application.LoadLevel("5D_sabotage");
		}
		else
		{
			TweenPosition.Begin( this.nguiCamera.gameObject, 0, this.nguiCamera.transform.parent.InverseTransformPoint( this.levelPanel.position ) );
		}
	}
}
