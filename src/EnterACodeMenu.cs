/*
 * Options sub-menu for redeeming a code. Submit compares the input, ignoring case, with the code
 * in dashed or undashed form. The first match adds 10000 to the saved "watts" value and records
 * the code as used. Later matches show an already-entered label, and anything else shows an
 * invalid label. Update hides the shown label after delay seconds. Back snaps the NGUI camera to
 * the options panel.
 */
using UnityEngine;

public class EnterACodeMenu : MonoBehaviour
{
    private static EnterACodeMenu _instance;
   
    public Transform optionsPanel;

    public UICamera nguiCamera;

    public UIInput codeInput;
    public UILabel codeAcceptedLabel;
    public UILabel alreadyEnteredLabel;
    public UILabel invalidCodeLabel;

    private bool acceptedLabelActive = false;
    private bool alreadyLabelActive = false;
    private bool invalidLabelActive = false;

    private string FifteenDollarWattCode = "LMF-LAG-JMK-BJT-ARS";
    private string FifteenDollarWattCodeNoDash = "LMFLAGJMKBJTARS";

    private int fifteenDollarsWatts = 1500;

    /// <summary>
    /// Set in Start from the stored UnlockAllCode flag.
    /// </summary>
    public bool unlockAll = false;

    protected float startTime;
    /// <summary>
    /// Seconds a feedback label stays visible.
    /// </summary>
    private float delay = 5;

    private string[] levelNames = { "1a_tintoy", "1b_musicbox", "1d_carousel", "2d_grandfatherclock", "2b_recordplayer", "2c_SewingMachine_New", 
                                        "3b_printingpress", "3b_generator", "3d_incinerator", "3c_boobytrap", "4b_airplane", "4d_train", "5A_tank", "5B_submarine", "5C_bomb", "5D_sabotage" };
    
    public static EnterACodeMenu Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(EnterACodeMenu)) as EnterACodeMenu;
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (EncryptedPlayerPrefs.GetInt("UnlockAllCode") == 1)
        {
            unlockAll = true;
        }
        
    }

    void OnBackButtonClicked()
    {
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        
        TweenPosition.Begin(nguiCamera.gameObject, 0, nguiCamera.transform.parent.InverseTransformPoint(optionsPanel.position));
    }

    void OnSubmitButtonClicked()
    {
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);

        // Hides every label first, so only this submit's result shows.
        NGUITools.SetActive(codeAcceptedLabel.gameObject, false);
        NGUITools.SetActive(alreadyEnteredLabel.gameObject, false);
        NGUITools.SetActive(invalidCodeLabel.gameObject, false);

        // string.Compare with ignoreCase true returns 0 on a match.
        if (EncryptedPlayerPrefs.GetInt("FifteenWattCode") != 1 && (string.Compare(codeInput.text, FifteenDollarWattCode, true) == 0 || string.Compare(codeInput.text, FifteenDollarWattCodeNoDash, true) == 0))
        {
            EncryptedPlayerPrefs.SetInt("watts", EncryptedPlayerPrefs.GetInt("watts") + 10000);
            NGUITools.SetActive(codeAcceptedLabel.gameObject, true);
            acceptedLabelActive = true;
            startTime = Time.time;

            // The used flag stops the same saved data from redeeming the code twice.
            EncryptedPlayerPrefs.SetInt("FifteenWattCode", 1);
        }
        else if (EncryptedPlayerPrefs.GetInt("FifteenWattCode") == 1 && (string.Compare(codeInput.text, FifteenDollarWattCode, true) == 0 || string.Compare(codeInput.text, FifteenDollarWattCodeNoDash, true) == 0))
        {
            NGUITools.SetActive(alreadyEnteredLabel.gameObject, true);
            alreadyLabelActive = true;
            startTime = Time.time;
        }
        else
        {
            NGUITools.SetActive(invalidCodeLabel.gameObject, true);
            invalidLabelActive = true;
            startTime = Time.time;
        }
    }

    void Update()
    {
        if (acceptedLabelActive || alreadyLabelActive || invalidLabelActive)
        {
            // Clears one flag per elapsed delay, in accepted, already, invalid order. Resetting
            // startTime gives any flag still set another full delay.
            if (Time.time - startTime >= delay)
            {
                startTime = Time.time;

                if (acceptedLabelActive)
                {
                    NGUITools.SetActive(codeAcceptedLabel.gameObject, false);
                    acceptedLabelActive = false;
                }
                else if (alreadyLabelActive)
                {
                    NGUITools.SetActive(alreadyEnteredLabel.gameObject, false);
                    alreadyLabelActive = false;
                }
                else if (invalidLabelActive)
                {
                    NGUITools.SetActive(invalidCodeLabel.gameObject, false);
                    invalidLabelActive = false;
                }
            }        
        }
    }
}
