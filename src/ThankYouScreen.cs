/*
 * Goes back to the Menu scene on a panel click, and the email button opens a mailto link.
 */
using UnityEngine;

public class ThankYouScreen : MonoBehaviour {

	void OnPanelClicked()
	{
		Application.LoadLevel ("Menu");
	}

	void OnEmailClicked()
	{
		Debug.Log ("Email Clicked");

		Application.OpenURL ("mailto:support@gamestudio.example");
	}
}
