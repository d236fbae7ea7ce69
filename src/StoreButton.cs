/*
 * Plays the stage-select button sound and shows the shared store content.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour {

	void OnClick()
	{
		SoundPlayer.Instance.Play (StageSelect.Instance.buttonSound);

		StoreContainer.Instance.content.SetActive (true);
	}
}
