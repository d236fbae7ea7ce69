/*
 * Handles the options menu's button messages. Each handler plays the shared button sound from
 * StageSelect, then moves the NGUI camera to a panel with a zero-length tween. Panel positions are
 * converted into the camera parent's local space because TweenPosition drives local position. The
 * store and credits buttons show the loading panel before loading their scene. The cinematics
 * button first sets which cinematic buttons are enabled from saved progress.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {
	public Transform cinematicsPanel;
	public Transform enterACodePanel;
	public Transform loadingPanel;
	public UICamera nguiCamera;
	
	public UIButton cinematicsButton2;
	public UIButton cinematicsButton3;
	public UIButton cinematicsButton4;
	
	public UIPanel mainMenuPanel;
	
	void OnBackButtonClicked() {
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		
		// Back re-shows the main menu panel and returns the camera to its parent's origin.
		NGUITools.SetActive( mainMenuPanel.gameObject, true );
		TweenPosition.Begin( nguiCamera.gameObject, 0.0f, new Vector3(0,0,0) );
	}
	
	void OnCinematicsButtonClicked() {
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		
		SetupCinematicsMenu();
		TweenPosition.Begin( nguiCamera.gameObject, 0.0f, 
			nguiCamera.transform.parent.InverseTransformPoint( cinematicsPanel.position ) );
	}
	
	void OnEnterACodeButtonClicked() {
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		
		TweenPosition.Begin( nguiCamera.gameObject, 0.0f, 
			nguiCamera.transform.parent.InverseTransformPoint( enterACodePanel.position ) );
	}
	
	void OnStoreButtonClicked() {
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
		
		TweenPosition.Begin( nguiCamera.gameObject, 0.0f, 
			nguiCamera.transform.parent.InverseTransformPoint( loadingPanel.position ) );
		
		// The camera is moved to the loading panel first, so that panel is what shows until the
		// Store scene replaces this one.
		Application.LoadLevel("Store");
	}
	
	void OnCreditsButtonClicked() {
		SoundPlayer.Instance.Play( StageSelect.Instance.buttonSound );
	
		TweenPosition.Begin( nguiCamera.gameObject, 0.0f, 
			nguiCamera.transform.parent.InverseTransformPoint( loadingPanel.position ) );
		
		Application.LoadLevel("Credits");
	}
	
	/// <summary>
	/// Each later cinematic button is enabled only when its saved key is above 0, and unlockAll
	/// overrides all three to enabled. For example, 1cCarousel = 1 with the other keys at 0 enables
	/// only button 2.
	/// </summary>
	void SetupCinematicsMenu() {
		if( EncryptedPlayerPrefs.GetInt("1cCarousel") > 0 ) {
			cinematicsButton2.isEnabled = true;
		} else {
			cinematicsButton2.isEnabled = false;
		}
		if( EncryptedPlayerPrefs.GetInt("2cSewingMachine") > 0 ) {
			cinematicsButton3.isEnabled = true;
		} else {
			cinematicsButton3.isEnabled = false;
		}
		if( EncryptedPlayerPrefs.GetInt("3cIncinerator") > 0 ) {
			cinematicsButton4.isEnabled = true;
		} else {
			cinematicsButton4.isEnabled = false;
		}
		
		if( EnterACodeMenu.Instance.unlockAll ) {
			cinematicsButton2.isEnabled = true;
			cinematicsButton3.isEnabled = true;
			cinematicsButton4.isEnabled = true;
		}
		
	}
}
