using UnityEngine;

public class PauseScreen : MonoBehaviour {
	private static PauseScreen _instance;
	public UIPanel pausedPanel;
	public UIPanel areyousurePanel;

	public bool replayCheck = false;
	public bool menuCheck = false;
	public bool storeCheck = false;
	
	public static PauseScreen Instance {
		get { return _instance; }
	}
	
	void Awake () {
		// The instance is stored before the object is hidden, so Instance works while the pause
		// screen is inactive.
		_instance = this;
		NGUITools.SetActive( gameObject, false );
	} // END: Awake
	
	//Executed when the menu button is clicked
	void OnMenuButtonClicked() {
		NGUITools.SetActive( pausedPanel.gameObject, false );
		NGUITools.SetActive( areyousurePanel.gameObject, true );
		// This flag tells the confirmation panel which action to carry out.
		menuCheck = true;	
		InputManager.Instance.areyousure = true;
	} // END: OnMenuButtonClicked
	
	//Executed when the replay button is clicked
	void OnReplayButtonClicked() {
		NGUITools.SetActive( pausedPanel.gameObject, false );
		NGUITools.SetActive( areyousurePanel.gameObject, true );	
		replayCheck = true;	
		InputManager.Instance.areyousure = true;
	} // END: OnReplayButtonClicked
	
	//Executed when the store button is clicked
	void OnStoreButtonClicked() {
		StoreContainer.Instance.content.SetActive(true);
	} // END: OnStoreButtonClicked
	
	void OnPlayButtonClicked() {
		if( ManualCutsceneTrigger.Instance != null ) ManualCutsceneTrigger.Instance.enabled = true;
		NGUITools.SetActive( pausedPanel.gameObject, false );
		AudioListener.volume = 1.0f;
		// A time scale of 1 resumes time-based updates that were frozen while paused.
		Time.timeScale = 1;
		InputManager.Instance.paused = false;
		Controller.Instance.clockwiseEnabled = true;
		Controller.Instance.counterclockwiseEnabled = true;
		
	} // END: OnPlayButtonClick
} // END: Class
