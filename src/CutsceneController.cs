/*
 * Plays a cutscene as a slideshow of textures on a UITexture, advancing one step each time
 * frameDelay seconds pass, checked in FixedUpdate. In gameplay levels, Start hides the timer and
 * locks player controls, then broadcasts OnCutsceneStarted to the parent. Reaching the last frame
 * restores them and broadcasts OnCutsceneFinished; in the Credits scene it also starts fadeOut,
 * which hands over to CreditsScreen.startCredits. With goToCredits set, NextFrame turns the third-
 * and second-last frames into extra holds with a fade to black between them.
 */
using UnityEngine;
using System.Collections;

public class CutsceneController : GameScript
{
	private static CutsceneController _instance;

	public UITexture cutsceneDisplay;
	public Texture2D[] textures;

	/// <summary>
	/// Seconds each step stays up; Start raises negative values to 0.
	/// </summary>
	public float frameDelay = 1.0f; 

    public UISprite background;

    public bool goToCredits = false;

    protected Color originalColor;

    /// <summary>
    /// Counts the goToCredits steps, one per elapsed frameDelay. At the third-last frame: 0 to 1 is
    /// a hold, then a fade to black sets 2, then 2 to 3 is a hold, then the frame advances with a
    /// fade back. At the second-last frame: 3 to 4 is a hold, then the frame advances.
    /// </summary>
    protected int delayCounter = 0;

	/// <summary>
	/// When the current frame or hold began; FixedUpdate compares Time.time against it.
	/// </summary>
	protected float startTime;
	protected int currentFrame;
    protected bool faded = false;
    protected float originalFrameDelay;
	
	public static CutsceneController Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(CutsceneController)) as CutsceneController;
			}
			return _instance;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if( cutsceneDisplay == null ) {
			Debug.LogError("No UITexture assigned as the cutscene display on "+gameObject.name);
		}

		if( textures == null ) {
			Debug.LogError("No textures assigned to "+gameObject.name);
		}

		if( frameDelay < 0.0f ) {
			frameDelay = 0.0f;
		}


        // Controls are locked only outside the Menu and Credits scenes, and the end of the
        // cutscene restores them.
        if (Application.loadedLevelName != "Menu" && Application.loadedLevelName != "Credits")
        {
            NGUITools.SetActive(TimeLabel.Instance.timeLabel.gameObject, false);

            Controller.Instance.counterclockwiseEnabled = false;
            Controller.Instance.clockwiseEnabled = false;
            Player.Instance.jumpEnabled = false;
        }

		startTime = Time.time;
		// Shows the first frame immediately, so textures needs at least one entry.
		cutsceneDisplay.mainTexture = textures[0];

		gameObject.transform.parent.gameObject.BroadcastMessage("OnCutsceneStarted", SendMessageOptions.DontRequireReceiver);
	}
	
	void FixedUpdate()
	{
		if( isScriptActive && cutsceneDisplay && textures != null && Time.time - startTime >= frameDelay )
		{
			// Reached the last frame: the end-of-cutscene handling below runs.
			if( currentFrame >= textures.Length - 1 )
			{
                if (!Application.loadedLevelName.Equals("Credits"))
                {
                    cutsceneDisplay.gameObject.SetActive(false);
                    background.gameObject.SetActive(false);
                }

                if (Application.loadedLevelName != "Menu" && Application.loadedLevelName != "Credits")
                {
                    // Records whole seconds since level load at the point the cutscene ends.
                    TimeLabel.Instance.tutorialTime = (int)Time.timeSinceLevelLoad;
                    NGUITools.SetActive(TimeLabel.Instance.timeLabel.gameObject, true);

                    Controller.Instance.counterclockwiseEnabled = true;
                    Controller.Instance.clockwiseEnabled = true;
                    Player.Instance.jumpEnabled = true;
                }
				
				gameObject.transform.parent.gameObject.BroadcastMessage("OnCutsceneFinished", SendMessageOptions.DontRequireReceiver);
				
				if(CinematicsMenu.Instance != null)
				{
					// With a cinematics menu present, -1 makes the next NextFrame show frame 0
					// again.
					currentFrame = -1;
					CinematicsMenu.Instance.cutsceneActive = false;

                    if (CinematicsMenu2.Instance != null)
                    {
                        CinematicsMenu2.Instance.cutsceneActive = false;
                    }
				}

                if (Application.loadedLevelName.Equals("Credits"))
                {
                    // The last frame stays up in the credits, so its end is handled only once.
                    isScriptActive = false;
                    StartCoroutine(fadeOut());
                }					
			}
			else
			{
				NextFrame();
			}
		}
	}
	
	public bool NextFrame()
	{
		// Nothing left to show.
		if( currentFrame == textures.Length )
			return false;

        // Third-last frame; which step runs depends on delayCounter and faded.
        if (goToCredits && currentFrame == textures.Length - 3)
        {
            if (delayCounter == 0)
            {
                delayCounter = 1;
                Debug.Log("Delay Counter: " + delayCounter);
                startTime = Time.time;

                return true;
            }
            else if (delayCounter == 2)
            {
                delayCounter = 3;
                Debug.Log("Delay Counter: " + delayCounter);

                startTime = Time.time;

                return true;
            }
            else if (!faded)
            {
                Debug.Log("Delay Counter: " + delayCounter);

                // Stores the display color before fading to black, so the next frame can fade back
                // to it.
                originalColor = cutsceneDisplay.color;
                if (Application.loadedLevelName.Equals("Credits"))
                {
                    TweenColor.Begin(cutsceneDisplay.gameObject, CreditsScreen.Instance.endCutsceneFrameFiveFadeOut, new Color(0f, 0f, 0f, 1f));
                }
                else
                {
                    TweenColor.Begin(cutsceneDisplay.gameObject, 3f, new Color(0f, 0f, 0f, 1f));
                }

                faded = true;
                delayCounter = 2;

                Debug.Log("Delay Counter: " + delayCounter);
            }
            else
            {
                currentFrame++;
                cutsceneDisplay.mainTexture = textures[currentFrame];

                if (Application.loadedLevelName.Equals("Credits"))
                {
                    TweenColor.Begin(cutsceneDisplay.gameObject, CreditsScreen.Instance.endCutsceneFrameFiveFadeIn, originalColor);
                }
                else
                {
                    TweenColor.Begin(cutsceneDisplay.gameObject, 3f, originalColor);
                }
            }

            // Restarts the step timer after any goToCredits step at this frame.
            startTime = Time.time;

            return true;
        }
        else if (goToCredits && currentFrame == textures.Length - 2)
        {
            if (delayCounter == 3)
            {
                delayCounter = 4;
                Debug.Log("Delay Counter: " + delayCounter);

                startTime = Time.time;

                return true;
            }

            currentFrame++;
            cutsceneDisplay.mainTexture = textures[currentFrame];

            startTime = Time.time;
        }
        else if (currentFrame < textures.Length - 1)
        {
            currentFrame++;
            cutsceneDisplay.mainTexture = textures[currentFrame];

            startTime = Time.time;
        }
		else
        {
			// Makes the elapsed-time check in FixedUpdate pass on its next run.
			startTime = -frameDelay;
        }
		
		return true;
	}

    public IEnumerator fadeOut()
    {
        // In the Credits scene, the last frame is held 5 s, then fades to black over
        // endCutsceneFinalFadeOut. After that fade plus 6 s, the display and background are
        // hidden, the camera snaps to the credits panel and the credits start.
        yield return new WaitForSeconds(5f);

        TweenColor.Begin(cutsceneDisplay.gameObject, CreditsScreen.Instance.endCutsceneFinalFadeOut, new Color(0f, 0f, 0f, 1f));

        yield return new WaitForSeconds(CreditsScreen.Instance.endCutsceneFinalFadeOut + 6f);

        cutsceneDisplay.gameObject.SetActive(false);
        background.gameObject.SetActive(false);
        
        TweenPosition.Begin(CreditsScreen.Instance.nguiCamera.gameObject, 0, CreditsScreen.Instance.nguiCamera.transform.parent.InverseTransformPoint(CreditsScreen.Instance.creditsPanel.position));

        CreditsScreen.Instance.startCredits();
    }
}
