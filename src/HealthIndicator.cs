/*
 * HUD for lives, health and shields. Refresh cancels any highlight still running, updates the
 * lives label, clamps health to the sprite table and starts setHealth. When unshielded health
 * falls, setHealth briefly shows a highlighted sprite before the normal one, then toggles between
 * the shielded and plain sprites.
 */
using UnityEngine;
using System.Collections;

public class HealthIndicator : GameScript
{
	private static HealthIndicator _instance;

	public int maxHealth;
	public string[] spriteNames;
	public string[] highlightedSpriteNames;
	public string[] shieldedSpriteNames;

	public UISprite healthIndicatorSprite;
	public UISprite shieldedHealthIndicatorSprite;
	public UILabel numLivesLabel;
	public UISprite shieldIcon;

	private int lastHealthAmount;

	public static HealthIndicator Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(HealthIndicator)) as HealthIndicator;
			}
			return _instance;
		}
	}

	public void Refresh(int numLives, int health, int shieldHealth)
	{
		// Stops a pending highlight, so the newest Refresh wins.
		StopAllCoroutines();

		numLivesLabel.text = "x "+numLives;

		// Clamps to 1..spriteNames.Length so health - 1 is a valid index. Example: a health of 0
		// shows the first sprite.
		health = Mathf.Clamp(health, 1, spriteNames.Length);

        StartCoroutine(setHealth(health, shieldHealth));
	}

    private IEnumerator setHealth(int health, int shieldHealth)
    {
        // Highlights only when health fell since the last refresh and no shield is up. Example:
        // going from 3 to 2 shows highlightedSpriteNames[1] for 0.75 s.
        if (health < lastHealthAmount && shieldHealth == 0)
        {
            healthIndicatorSprite.spriteName = highlightedSpriteNames[health - 1];
            yield return new WaitForSeconds(0.75f);
        }
        
        healthIndicatorSprite.spriteName = spriteNames[health - 1];
        
        shieldedHealthIndicatorSprite.gameObject.SetActive(shieldHealth > 0);
        healthIndicatorSprite.gameObject.SetActive(shieldHealth == 0);
        
        // Max keeps the index at 0 when shieldHealth is 0.
        shieldedHealthIndicatorSprite.spriteName = shieldedSpriteNames[Mathf.Max(shieldHealth - 1, 0)];
        
        lastHealthAmount = health;

    }

	public void SetNumShields(int numShields)
	{
		shieldIcon.gameObject.SetActive(numShields > 0);
        // One shield and several shields use different sprite names.
        shieldIcon.spriteName = numShields > 1 ? "tex_ui_hud_sheilds" : "tex_ui_hud_sheild";
	}

	public void UseShield()
	{
		Player.Instance.ActivateShield();
	}
}
