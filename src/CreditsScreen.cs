/*
 * Runs the credits scene, which either shows the end cutscene or plays a timed sequence that ends
 * by returning to the menu. Start checks a one-shot EndCredits flag. If it is set, Start clears it
 * and snaps the NGUI camera to the cutscene panel, and the cutscene later calls startCredits.
 * Otherwise creditsStart runs at once: it shows the first logo, fades it, fades in the credit
 * labels, then scrolls them. It then starts waitingTillEnd, which fades in the final logo and
 * loads the menu. Escape exits at any time.
 */
using UnityEngine;
using System.Collections;

public class CreditsScreen : MonoBehaviour {

	private static CreditsScreen _instance;

	public UILabel creditsLabel;
	public UILabel axleTitleLabel;

	public UIPanel credits;
    public UICamera nguiCamera;
    public UITexture cutscene;
    public UISprite background;
    public UISprite axleLogo;
    public UISprite ixratecLogo;

    /// <summary>
    /// Scratch color, overwritten before each fade-in with the element's color read before it is
    /// made transparent.
    /// </summary>
    public Color originalColor;

    public Transform loadingPanel;
    public Transform cutscenePanel;
    public Transform creditsPanel;

    public PlayOpeningSound cutsceneMusic;
    public MusicLevel creditsMusic;

    /// <summary>
    /// Fade durations in seconds, read by CutsceneController during the end cutscene.
    /// </summary>
    public float endCutsceneFrameFiveFadeOut = 3f;
    public float endCutsceneFrameFiveFadeIn = 3f;
    public float endCutsceneFinalFadeOut = 6.5f;

    public float axleLogoFadeIn = 3f;
    public float axleLogoOnScreen = 8f;
    public float axleLogoFadeOut = 3f;

    public float creditsFadeIn = 3f;
    public float coreTeamOnScreen = 8f;
    /// <summary>
    /// Scroll duration in seconds; waitingTillEnd waits the same time, so the final logo appears as
    /// the scroll ends.
    /// </summary>
    public float creditsScroll = 120f;

    public float ixratecLogoFadeIn = 3f;
    public float ixratecLogoOnScreen = 8f;

	public static CreditsScreen Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(CreditsScreen)) as CreditsScreen;
			}
			return _instance;
		}
	}
	
	// Use this for initialization
	void Start () {
        if (EncryptedPlayerPrefs.GetInt("EndCredits") == 1)
        {
            // Cleared at once, so a later visit goes straight to the credits sequence.
            EncryptedPlayerPrefs.SetInt("EndCredits", 0);

            NGUITools.SetActive(cutscene.gameObject, true);
            // A zero-duration tween snaps the camera. The target is converted into the parent's
            // local space because TweenPosition moves the local position.
            TweenPosition.Begin(nguiCamera.gameObject, 0, nguiCamera.transform.parent.InverseTransformPoint(cutscenePanel.position));

            return;
        }

        // Swaps the cutscene music for the credits music.
        NGUITools.SetActive(cutsceneMusic.gameObject, false);
        NGUITools.SetActive(creditsMusic.gameObject, true);

		StartCoroutine(creditsStart());
	}
	
	void OnBackButtonClicked ()
	{
        // Moves the camera to the loading panel before the Menu scene loads.
        TweenPosition.Begin(nguiCamera.gameObject, 0, nguiCamera.transform.parent.InverseTransformPoint(loadingPanel.position));

        Application.LoadLevel("Menu");
	}

    public IEnumerator waitingTillEnd()
    {
        yield return new WaitForSeconds(creditsScroll);

        NGUITools.SetActive(ixratecLogo.gameObject, true);
        originalColor = ixratecLogo.color;
        // An instant tween to transparent white, then a tween back to the stored color, fades the
        // logo in from invisible.
        TweenColor.Begin(ixratecLogo.gameObject, 0f, new Color(1f, 1f, 1f, 0f));
        TweenColor.Begin(ixratecLogo.gameObject, ixratecLogoFadeIn, originalColor);

        // Waits for the fade plus the time on screen before leaving.
        yield return new WaitForSeconds(ixratecLogoOnScreen + ixratecLogoFadeIn);

        OnBackButtonClicked();
    }

    public IEnumerator creditsStart()
    {
        NGUITools.SetActive(axleLogo.gameObject, true);

        yield return new WaitForSeconds(axleLogoOnScreen);

        // Fades the first logo out to transparent white.
        TweenColor.Begin(axleLogo.gameObject, axleLogoFadeOut, new Color(1f, 1f, 1f, 0f));

        yield return new WaitForSeconds(axleLogoFadeOut);

        // Holds a blank screen for an extra 0.75 s.
        yield return new WaitForSeconds(0.75f);

        NGUITools.SetActive(credits.gameObject, true);
        originalColor = creditsLabel.color;
        // The same snap-to-transparent then fade-in pattern, applied to both credit labels.
        TweenColor.Begin(creditsLabel.gameObject, 0f, new Color(1f, 1f, 1f, 0f));
        TweenColor.Begin(creditsLabel.gameObject, creditsFadeIn, originalColor);

        originalColor = axleTitleLabel.color;
        TweenColor.Begin(axleTitleLabel.gameObject, 0f, new Color(1f, 1f, 1f, 0f));
        TweenColor.Begin(axleTitleLabel.gameObject, creditsFadeIn, originalColor);

        yield return new WaitForSeconds(creditsFadeIn + coreTeamOnScreen);

        // Scrolls the credits panel to a fixed local position over creditsScroll seconds.
        TweenPosition.Begin(credits.gameObject, creditsScroll, new Vector3(0.0f, 2397.198f, -0.8798508f));

        StartCoroutine(waitingTillEnd());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonClicked();
        }
    }

    public void startCredits()
    {
        StartCoroutine(creditsStart());
    }
}
