/*
 * Runs the first page of the cinematics gallery and the cutscene player it shares with
 * CinematicsMenu2: buttons move the NGUI camera between panels, and cutscene buttons 0 to 4 show
 * one texture over a background on the player panel, while 5 and 6 are passed to CinematicsMenu2.
 * Starting a cutscene sets cutsceneActive and scriptActive. Once cutsceneActive is cleared, Update
 * hides the player and either moves the camera or loads a scene, depending on which origin flag is
 * set, using level names it reads and clears in EncryptedPlayerPrefs.
 */
using UnityEngine;

public class CinematicsMenu : MonoBehaviour {

    private static CinematicsMenu _instance;
    public Transform optionsPanel, cinematicsPanel2;

    public UICamera nguiCamera;
    
    public Transform cutscenePlayerPanel, cutsceneMenuPanel;
    public UIPanel cutscenePlayer;
    public UISprite cutsceneBackground;
    public UITexture cutscene0, cutscene1, cutscene2, cutscene3, cutscene4, cutscene5;
    
    public Transform loadingPanel, levelPanel, levelPanel2;
    
    /// <summary>
    /// cutsceneActive is true while a cutscene shows; scriptActive stays true until Update has run
    /// the tear-down once, so clearing only cutsceneActive is what triggers it.
    /// </summary>
    public bool cutsceneActive = false, scriptActive = false;

    /// <summary>
    /// Record where the cutscene was started from; Update checks them in this order, and only the
    /// first set flag is acted on and cleared.
    /// </summary>
    public bool stageSelectCutscene, levelSelectCutscene, levelSelect2Cutscene, inGameCutscene;

    /// <summary>
    /// static getter returning the singleton instance
    /// </summary>
    /// <value>The instance.</value>
    public static CinematicsMenu Instance
    {
        // Looks the instance up lazily with FindObjectOfType and caches it; it stays null while no
        // CinematicsMenu is in the scene, and the search repeats on each call until one is found.
        get
        {
            if (_instance == null) _instance = (CinematicsMenu)FindObjectOfType(typeof(CinematicsMenu));
            return _instance;
        }
    }

    //this gets called specifically by NGUI when the onclick event occurs on
    //the button, called BackToMenu
    void OnBackButtonClicked()
    {
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        // A zero-second tween jumps the camera at once; the panel's world position is converted
        // into the camera parent's space because TweenPosition moves the local position.
        TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(optionsPanel.position));
    }

    void OnNextButtonClicked()
    {
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(cinematicsPanel2.position));
    }

    public void OnCutsceneButtonPressed(int index)
    {
        // Indices 0 to 4 are handled here, and 5 and 6 by CinematicsMenu2; any other index does
        // nothing.
        switch (index)
        {
            case 0: OnCutscene0ButtonClicked(); break;
            case 1: OnCutscene1ButtonClicked(); break;
            case 2: OnCutscene2ButtonClicked(); break;
            case 3: OnCutscene3ButtonClicked(); break;
            case 4: OnCutscene4ButtonClicked(); break;
            case 5: CinematicsMenu2.Instance.OnCutscene5ButtonClicked(); break;
            case 6: CinematicsMenu2.Instance.OnCutscene6ButtonClicked(); break;
        }
    }

    public void OnCutscene0ButtonClicked() 
    {
        // Only the sound call is conditional: it plays for menu-origin cutscenes, so an in-game
        // cutscene starts silently.
        if (stageSelectCutscene || levelSelectCutscene || levelSelect2Cutscene)
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        
        cutsceneActive = true;
        scriptActive = true;
        // The camera is placed directly rather than tweened, so the player panel is in view on the
        // same frame.
        nguiCamera.transform.position = cutscenePlayerPanel.position;
        NGUITools.SetActive(cutscenePlayer.gameObject, true);

        // The other textures are hidden first so only the chosen one shows over the background,
        // even if an earlier cutscene left one active.
        NGUITools.SetActive(cutscene1.gameObject, false);
        NGUITools.SetActive(cutscene2.gameObject, false);
        NGUITools.SetActive(cutscene3.gameObject, false);
        NGUITools.SetActive(cutscene4.gameObject, false);
        NGUITools.SetActive(cutscene5.gameObject, false);

        NGUITools.SetActive(cutsceneBackground.gameObject, true);
        NGUITools.SetActive(cutscene0.gameObject, true);
    }

    public void OnCutscene1ButtonClicked() 
    {
        if (stageSelectCutscene || levelSelectCutscene || levelSelect2Cutscene)
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        
        cutsceneActive = true;
        scriptActive = true;
        nguiCamera.transform.position = cutscenePlayerPanel.position;
        NGUITools.SetActive(cutscenePlayer.gameObject, true);

        NGUITools.SetActive(cutscene0.gameObject, false);
        NGUITools.SetActive(cutscene2.gameObject, false);
        NGUITools.SetActive(cutscene3.gameObject, false);
        NGUITools.SetActive(cutscene4.gameObject, false);
        NGUITools.SetActive(cutscene5.gameObject, false);

        NGUITools.SetActive(cutsceneBackground.gameObject, true);
        NGUITools.SetActive(cutscene1.gameObject, true);
    }

    public void OnCutscene2ButtonClicked() 
    {
        if (stageSelectCutscene || levelSelectCutscene || levelSelect2Cutscene)
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        
        cutsceneActive = true;
        scriptActive = true;
        nguiCamera.transform.position = cutscenePlayerPanel.position;
        NGUITools.SetActive(cutscenePlayer.gameObject, true);

        NGUITools.SetActive(cutscene0.gameObject, false);
        NGUITools.SetActive(cutscene1.gameObject, false);
        NGUITools.SetActive(cutscene3.gameObject, false);
        NGUITools.SetActive(cutscene4.gameObject, false);
        NGUITools.SetActive(cutscene5.gameObject, false);

        NGUITools.SetActive(cutsceneBackground.gameObject, true);
        NGUITools.SetActive(cutscene2.gameObject, true);
    }

    public void OnCutscene3ButtonClicked() 
    {
        if (stageSelectCutscene || levelSelectCutscene || levelSelect2Cutscene)
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        
        cutsceneActive = true;
        scriptActive = true;
        nguiCamera.transform.position = cutscenePlayerPanel.position;
        NGUITools.SetActive(cutscenePlayer.gameObject, true);
        
        NGUITools.SetActive(cutscene0.gameObject, false);
        NGUITools.SetActive(cutscene1.gameObject, false);
        NGUITools.SetActive(cutscene2.gameObject, false);
        NGUITools.SetActive(cutscene4.gameObject, false);
        NGUITools.SetActive(cutscene5.gameObject, false);

        NGUITools.SetActive(cutsceneBackground.gameObject, true);
        NGUITools.SetActive(cutscene3.gameObject, true);
    }

    public void OnCutscene4ButtonClicked() 
    {
        if (stageSelectCutscene || levelSelectCutscene || levelSelect2Cutscene)
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        
        cutsceneActive = true;
        scriptActive = true;
        nguiCamera.transform.position = cutscenePlayerPanel.position;
        NGUITools.SetActive(cutscenePlayer.gameObject, true);
        
        NGUITools.SetActive(cutscene0.gameObject, false);
        NGUITools.SetActive(cutscene1.gameObject, false);
        NGUITools.SetActive(cutscene2.gameObject, false);
        NGUITools.SetActive(cutscene3.gameObject, false);
        NGUITools.SetActive(cutscene5.gameObject, false);
        
        NGUITools.SetActive(cutsceneBackground.gameObject, true);
        NGUITools.SetActive(cutscene4.gameObject, true);
    }
    
    void Update()
    {
        // Runs once after cutsceneActive is cleared; scriptActive is reset below, so later frames
        // skip this block until another cutscene starts.
        if (!cutsceneActive && scriptActive)
        {
            NGUITools.SetActive(cutsceneBackground.gameObject, false);
            NGUITools.SetActive(cutscene0.gameObject, false);
            NGUITools.SetActive(cutscene1.gameObject, false);
            NGUITools.SetActive(cutscene2.gameObject, false);
            NGUITools.SetActive(cutscene3.gameObject, false);
            NGUITools.SetActive(cutscene4.gameObject, false);
            NGUITools.SetActive(cutscene5.gameObject, false);
            NGUITools.SetActive(cutscenePlayer.gameObject, false);

            scriptActive = false;
            
            // Stage-select origin: the camera jumps to the loading panel, then the stage named in
            // cinematicStage loads, or Menu when that key is empty; the key is cleared after the
            // load call.
            if (stageSelectCutscene) {
                TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(loadingPanel.position));
                stageSelectCutscene = false;
                
                if (EncryptedPlayerPrefs.GetString("cinematicStage").Equals(string.Empty)) Application.LoadLevel("Menu");
                else {
                    Application.LoadLevel(EncryptedPlayerPrefs.GetString("cinematicStage"));
                    EncryptedPlayerPrefs.SetString("cinematicStage", string.Empty);
                }
            }else if (levelSelectCutscene) {
                // Level-select origins only move the camera back to the matching level panel; no
                // scene is loaded.
                levelSelectCutscene = false;
                TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(levelPanel.position));
            }else if (levelSelect2Cutscene) {
                levelSelect2Cutscene = false;
                TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(levelPanel2.position));
            }else if (inGameCutscene) {
                inGameCutscene = false;

                // In-game origin: playcutscene is reset to 0, and a stored cutsceneNextLevel of
                // "Level3" loads Level3, while an empty value loads Menu.
                EncryptedPlayerPrefs.SetInt("playcutscene", 0);
                string nextLevel;

                if (!EncryptedPlayerPrefs.GetString("cutsceneNextLevel").Equals(string.Empty)) 
                    nextLevel = EncryptedPlayerPrefs.GetString("cutsceneNextLevel");
                else nextLevel = "Menu";
                
                // Emptied before loading so the stored name is used once and a later in-game
                // cutscene without a new name goes to Menu.
                EncryptedPlayerPrefs.SetString("cutsceneNextLevel", string.Empty);
                TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(loadingPanel.position));
                Application.LoadLevel(nextLevel);
            }else{
                // With no origin flag set, the cutscene was picked from the gallery, so the camera
                // returns to the cutscene menu panel.
                nguiCamera.transform.position = cutsceneMenuPanel.position;
            }
        }
    }
}
