/*
 * Holds the single score breakdown screen, which other code reaches through the static Instance,
 * and labels it with the display name of the loaded scene. On wake it registers itself, picks the
 * level name from a fixed chain of scene names, and then hides its own game object, so some other
 * code has to activate it later. A click on the panel swaps the breakdown panel out for the
 * level-complete panel.
 */
using UnityEngine;

public class ScoreBreakdownScreen : MonoBehaviour {
   
	public UIPanel levelCompletePanel;
	public UIPanel scoreBreakdownPanel;
	public UILabel totalLabel;    
	public UILabel highScoreLabel;

	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
	public UISprite noStar1;
	public UISprite noStar2;
	public UISprite noStar3;
	public UILabel levelName;

	/// <summary>
	/// Score cut-offs for three and two stars, which can be set in the inspector.
	/// </summary>
	public int starThreeThreshold = 800;
	public int starTwoThreshold = 600;

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one Instance returns.
	/// </summary>
	static ScoreBreakdownScreen _instance;
	public static ScoreBreakdownScreen Instance
	{
		get{ return _instance; }
	}


	void Awake() {
		_instance = this;
		// Any scene not matched in this chain leaves levelName.text as it was.
		if (Application.loadedLevelName.Equals ("1a_tintoy"))
		{
			levelName.text = "Tin Toy";
		}
		else if (Application.loadedLevelName.Equals ("1b_musicbox"))
		{
			levelName.text = "Music Box";
		}
		else if (Application.loadedLevelName.Equals ("1d_carousel"))
		{
			levelName.text = "Carousel";
		}
		else if (Application.loadedLevelName.Equals ("2d_grandfatherclock"))
		{
			levelName.text = "Grandfather Clock";
		}
		else if (Application.loadedLevelName.Equals ("2b_recordplayer"))
		{
			levelName.text = "Record Player";
		}
		else if (Application.loadedLevelName.Equals ("2c_SewingMachine_New"))
		{
			levelName.text = "Sewing Machine";
		}
		else if (Application.loadedLevelName.Equals ("3b_printingpress"))
		{
			levelName.text = "Printing Press";
		}
		else if (Application.loadedLevelName.Equals ("3b_generator"))
		{
			levelName.text = "Generator";
		}
		else if (Application.loadedLevelName.Equals ("3d_incinerator"))
		{
			levelName.text = "Incinerator";
		}
		else if (Application.loadedLevelName.Equals ("3c_boobytrap")) {
			levelName.text = "Booby Trap";
		}
		else if (Application.loadedLevelName.Equals ("4b_airplane")) {
			levelName.text = "Airplane";
		}
		else if (Application.loadedLevelName.Equals ("4d_train")) {
			levelName.text = "Train";
		}
		else if (Application.loadedLevelName.Equals ("5A_tank")) {
			levelName.text = "Tank";
		}
		else if (Application.loadedLevelName.Equals ("5B_submarine")) {
			levelName.text = "Submarine";
		}
		else if (Application.loadedLevelName.Equals ("5C_bomb")) {
			levelName.text = "Bomb";
		}
		else if (Application.loadedLevelName.Equals ("5D_sabotage")) {
			levelName.text = "Sabotage";
		}

		// Hides the screen only after Instance is assigned, so callers can still find it while it
		// is hidden.
		NGUITools.SetActive (gameObject, false);
	}

	void OnPanelClicked() {

		// Hides the breakdown first and then shows the level-complete panel in its place.
		NGUITools.SetActive (scoreBreakdownPanel.gameObject, false);
		NGUITools.SetActive (levelCompletePanel.gameObject, true);
	}
}
