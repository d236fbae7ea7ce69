/*
 * Game-over screen, hidden in Awake. The menu and replay buttons hide the panel, restore normal
 * time and then load the Menu scene or reload the current level. The store button opens the store
 * content.
 */
using UnityEngine;

public class GameOverScreen : MonoBehaviour
{
    private static GameOverScreen _instance;
    
    public UIPanel gameOverPanel;

    public static GameOverScreen Instance
    {
        get
        {
            return _instance;
        }
    }
	
    private void Awake()
	{
        // Instance is set only here, so it stays null until this object has awoken.
        _instance = this;
		
		NGUITools.SetActive(gameObject, false);
	}
	
	private void OnMenuButtonClicked()
	{
		NGUITools.SetActive(gameOverPanel.gameObject, false);
		// Resets the time scale before loading, so the next scene does not inherit a changed time
		// scale.
		Time.timeScale = 1.0f;
		Application.LoadLevel("Menu");
	}
	
	private void OnReplayButtonClicked()
	{
		NGUITools.SetActive(gameOverPanel.gameObject, false);
		Time.timeScale = 1.0f;
		Application.LoadLevel(Application.loadedLevel);
	}

    public void OnStoreButtonClicked()
    {
        StoreContainer.Instance.content.SetActive(true);
    }
}
