/*
 * Popup singleton that hides itself in Awake. While it is shown, it checks each frame for
 * purchased extra lives so it can reset the player. Its back button ends the game instead.
 */
using UnityEngine;

public class WantMoreLivesScreen : MonoBehaviour
{
	static WantMoreLivesScreen _instance;
	public static WantMoreLivesScreen Instance 
	{
		get {
			// Falls back to a scene search when accessed before Awake has assigned the instance.
			if(!_instance) {
				_instance = FindObjectOfType(typeof (WantMoreLivesScreen)) as WantMoreLivesScreen;
			}
			return _instance;
		}
	}

	public UIPanel moreLivesPanel;

	void Awake () {
        _instance = this;
		NGUITools.SetActive (this.gameObject, false);
	}
	
	void Update () {
		//if the amount of storebought lives is greater than 0, hide this panel and reset the player
		if (EncryptedPlayerPrefs.GetInt("numExtraLives") > 0 && StoreContainer.Instance.content.activeSelf == false)
		{
			gameObject.SetActive(false);
			Player.Instance.moreLives = false;
			Player.Instance.Reset();
		}
	}
	
	public void OnBackButtonClicked() {
		gameObject.SetActive(false);
       Player.Instance.GameOver();
   	}

	private void OnStoreButtonClicked()
	{
		StoreContainer.Instance.content.SetActive(true);
	}
}
