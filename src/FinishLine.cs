using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The end of a level. The player is held inside it and charges it by spinning, as at a
/// Checkpoint; once fully charged the level is complete: the gathered watts are banked, the score
/// and stars are saved with the five best, and the score breakdown is shown.
/// </summary>
public class FinishLine : GameScript
{
	public float spinToChargeFactor = 1;
	public float amountChargeRequired;
	public Level level;
	public PostScoreTrigger postScoreTrigger;

	bool playerContained;
	bool finished;
	float currentCharge;

	void OnTriggerStay(Collider otherCollider)
	{
		if (!playerContained && !finished && otherCollider.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			otherCollider.GetComponent<Player>().lockedObj = gameObject;
			playerContained = true;
		}
	}

	void OnTriggerExit(Collider otherCollider)
	{
		if (otherCollider.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			playerContained = false;
		}
	}

	public void Charge(float spinAmount)
	{
		if (finished)
			return;

		currentCharge += Mathf.Abs(spinAmount) * spinToChargeFactor;

		if (currentCharge >= amountChargeRequired)
		{
			finished = true;
			CompleteLevel();
		}
	}

	void CompleteLevel()
	{
		Player.Instance.OnVictory();
		InputManager.Instance.enabled = false;

		int wattsGathered = PickupManager.Instance.wattsGathered;
		EncryptedPlayerPrefs.SetInt("watts", EncryptedPlayerPrefs.GetInt("watts") + wattsGathered);
		if (WattManager.Instance)
		{
			WattManager.Instance.UpdateIndicators();
		}

		ScoreBreakdownScreen breakdown = ScoreBreakdownScreen.Instance;
		int score = wattsGathered + Player.Instance.bonusPoints;
		int stars = score >= breakdown.starThreeThreshold ? 3 : (score >= breakdown.starTwoThreshold ? 2 : 1);

		saveScore(Application.loadedLevelName, score, stars);
		if (level != null && !string.IsNullOrEmpty(level.iconName))
		{
			EncryptedPlayerPrefs.SetInt(level.iconName, 1);
		}
		if (postScoreTrigger)
		{
			postScoreTrigger.scoreToPost = score;
		}

		showScores(Application.loadedLevelName, score, stars);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Keeps the five best scores of the scene under "scene1".."scene5" with their stars under
	/// "sceneStars1".."sceneStars5"; a new score goes below an equal one.
	/// </summary>
	void saveScore(string scene, int score, int stars)
	{
		List<int> scores = new List<int>();
		List<int> starCounts = new List<int>();
		for (int rank = 1; rank <= 5 && EncryptedPlayerPrefs.HasKey(scene + rank); rank++)
		{
			scores.Add(EncryptedPlayerPrefs.GetInt(scene + rank));
			starCounts.Add(EncryptedPlayerPrefs.GetInt(scene + "Stars" + rank));
		}

		int position = 0;
		while (position < scores.Count && scores[position] >= score)
			position++;
		scores.Insert(position, score);
		starCounts.Insert(position, stars);

		for (int rank = 1; rank <= 5 && rank <= scores.Count; rank++)
		{
			EncryptedPlayerPrefs.SetInt(scene + rank, scores[rank - 1]);
			EncryptedPlayerPrefs.SetInt(scene + "Stars" + rank, starCounts[rank - 1]);
		}
	}

	void showScores(string scene, int score, int stars)
	{
		ScoreBreakdownScreen breakdown = ScoreBreakdownScreen.Instance;
		NGUITools.SetActive(breakdown.gameObject, true);
		breakdown.totalLabel.text = score.ToString();
		breakdown.highScoreLabel.text = EncryptedPlayerPrefs.GetInt(scene + "1").ToString();
		showStars(stars, new UISprite[] { breakdown.star1, breakdown.star2, breakdown.star3 },
			new UISprite[] { breakdown.noStar1, breakdown.noStar2, breakdown.noStar3 });

		LevelCompleteScreen complete = LevelCompleteScreen.Instance;
		for (int row = 0; row < complete.scores.Length; row++)
		{
			complete.scores[row].text = EncryptedPlayerPrefs.GetInt(scene + (row + 1)).ToString();
			showStars(EncryptedPlayerPrefs.GetInt(scene + "Stars" + (row + 1)), complete.stars[row], complete.noStars[row]);
		}
	}

	void showStars(int stars, UISprite[] starSprites, UISprite[] noStarSprites)
	{
		for (int i = 0; i < starSprites.Length; i++)
		{
			NGUITools.SetActive(starSprites[i].gameObject, i < stars);
			NGUITools.SetActive(noStarSprites[i].gameObject, i >= stars);
		}
	}
}
