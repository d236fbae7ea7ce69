using UnityEngine;

//script that holds info for the areyousure panel, because there's only one
//for each level, it's a singleton
public class AreYouSureScreen : MonoBehaviour {

//*****************************************************
//VARIABLES
//*****************************************************
	private static AreYouSureScreen _instance;		//instance

//*****************************************************
//PROPERTIES
//*****************************************************

	//property for instance
	public static AreYouSureScreen Instance{
		// Set only in Awake, with no lookup fallback, so this stays null until the panel's Awake
		// has run.
		get { return _instance; }
	}
	
//*****************************************************
//METHODS
//*****************************************************

	///<summary>
	///awake is called when the game is first loaded
	/// </summary>
	void Awake () 
    {
		// The object must start active so that Awake runs and registers it. It then hides until it
		// is shown.
		_instance = this;
        NGUITools.SetActive(gameObject, false);
	}
	
    /// <summary>
    /// This method determines the menu selection when you click "Yes" on the are you sure screen 
    /// </summary>
    void OnYesButtonClicked()
    {
        //if you're in menu (while paused), quit out of level to main menu
        if (PauseScreen.Instance.menuCheck)
        {
            // Each flag is cleared before acting, so it is no longer set the next time this screen
            // answers Yes.
            PauseScreen.Instance.menuCheck = false;

            // Pausing leaves time scale and volume changed, and both carry across scene loads.
            // Without this the next scene would start frozen and muted.
            Time.timeScale = 1;         //set timescale back to 1 for everything else
            AudioListener.volume = 1;   //set sound back to on
            Application.LoadLevel("Menu");
        }

        //if replay, pop back to the first frame of level to start over
        if (PauseScreen.Instance.replayCheck)
        {
            PauseScreen.Instance.replayCheck = false;

            Time.timeScale = 1;         //set timescale back to 1 for everything else
            AudioListener.volume = 1;   //set sound back to on
            // Reloads the current scene by index, which starts the level over.
            Application.LoadLevel(Application.loadedLevel);
        }

        //if you're in a pop up (while paused) and go to the store, quit out of level to store
        if (PauseScreen.Instance.storeCheck)
        {
            PauseScreen.Instance.storeCheck = false;
            Time.timeScale = 1;         //set timescale back to 1 for everything else
            AudioListener.volume = 1;   //set sound back to on

            Application.LoadLevel("Store");
        }
    }

    /// <summary>
    /// Called when back button is called (on android)
    /// </summary>
    public void OnBackButtonClicked()
    {
        // Cancels the pending menu, replay or store choice and goes from the confirmation panel
        // back to the pause panel. Time scale stays as the pause left it.
        PauseScreen.Instance.replayCheck = false;
        PauseScreen.Instance.menuCheck = false;
        PauseScreen.Instance.storeCheck = false;
        InputManager.Instance.areyousure = false;
        
        NGUITools.SetActive(PauseScreen.Instance.areyousurePanel.gameObject, false);
        NGUITools.SetActive(PauseScreen.Instance.pausedPanel.gameObject, true);
    }
}
