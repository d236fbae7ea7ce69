/*
 * Runs the second page of the cinematics gallery, holding cutscenes 5 and 6 that CinematicsMenu
 * forwards here, with the same start and tear-down scheme: starting a cutscene sets cutsceneActive
 * and scriptActive, and once cutsceneActive is cleared Update hides the player and acts on the
 * first set origin flag. It keeps its own flags and panel references, so where a cutscene 5 or 6
 * returns to depends on the flags set on this component, not on CinematicsMenu.
 */
using UnityEngine;

public class CinematicsMenu2 : MonoBehaviour {
 
    private static CinematicsMenu2 _instance;
    public Transform cinematicsPanel1;
    
    public UICamera nguiCamera;
    
    public Transform cutscenePlayerPanel, cutsceneMenuPanel;
    public UIPanel cutscenePlayer;
    public UISprite cutsceneBackground;
    public UITexture cutscene0, cutscene1, cutscene2, cutscene3, cutscene4, cutscene5;
    
    public Transform loadingPanel, levelPanel, levelPanel2;
    
    public bool cutsceneActive = false, scriptActive = false;
    
    public bool stageSelectCutscene, levelSelectCutscene, levelSelect2Cutscene, inGameCutscene;
    
    /// <summary>
    /// static getter returning the singleton instance
    /// </summary>
    /// <value>The instance.</value>
    public static CinematicsMenu2 Instance
    {
        get
        {
            // Found lazily with FindObjectOfType and cached; null while no CinematicsMenu2 is in
            // the scene.
            if (_instance == null) _instance = (CinematicsMenu2)FindObjectOfType(typeof(CinematicsMenu2));
            return _instance;
        }
    }

    //this gets called specifically by NGUI when the onclick event occurs on
    //the button, called BackToMenu
    void OnBackButtonClicked()
    {
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        // Back from this page jumps to the first gallery page with a zero-second tween, not to the
        // options panel.
        TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(cinematicsPanel1.position));
    }

    public void OnCutscene5ButtonClicked() 
    {
        // The sound plays only for menu-origin cutscenes, as on the first page.
        if (stageSelectCutscene || levelSelectCutscene || levelSelect2Cutscene)
        SoundPlayer.Instance.Play(StageSelect.Instance.buttonSound);
        
        cutsceneActive = true;
        scriptActive = true;
        nguiCamera.transform.position = cutscenePlayerPanel.position;
        NGUITools.SetActive(cutscenePlayer.gameObject, true);
        
        // The other five textures are hidden so only cutscene5 shows over the background.
        NGUITools.SetActive(cutscene0.gameObject, false);
        NGUITools.SetActive(cutscene1.gameObject, false);
        NGUITools.SetActive(cutscene2.gameObject, false);
        NGUITools.SetActive(cutscene3.gameObject, false);
        NGUITools.SetActive(cutscene4.gameObject, false);
        
        NGUITools.SetActive(cutsceneBackground.gameObject, true);
        NGUITools.SetActive(cutscene5.gameObject, true);
    }
    
    public void OnCutscene6ButtonClicked() 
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
        NGUITools.SetActive(cutscene4.gameObject, false);
        NGUITools.SetActive(cutscene5.gameObject, false);
        
        NGUITools.SetActive(cutsceneBackground.gameObject, true);
    }

    void Update()
    {
        // Same one-shot tear-down as the first page, gated by this component's own flags.
        if (!cutsceneActive && scriptActive)
        {
            // The camera is set to the cutscene menu panel before the branches; the stage-select,
            // level-select and in-game branches then move it again.
            nguiCamera.transform.position = cutsceneMenuPanel.position;
            NGUITools.SetActive(cutsceneBackground.gameObject, false);
            NGUITools.SetActive(cutscene0.gameObject, false);
            NGUITools.SetActive(cutscene1.gameObject, false);
            NGUITools.SetActive(cutscene2.gameObject, false);
            NGUITools.SetActive(cutscene3.gameObject, false);
            NGUITools.SetActive(cutscene4.gameObject, false);
            NGUITools.SetActive(cutscene5.gameObject, false);
            NGUITools.SetActive(cutscenePlayer.gameObject, false);
            
            scriptActive = false;
            
            if (stageSelectCutscene) 
            {
                TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(loadingPanel.position));
                stageSelectCutscene = false;
                
                // An empty cinematicStage loads Menu; otherwise that stage loads and the key is
                // cleared.
                if (EncryptedPlayerPrefs.GetString("cinematicStage").Equals(string.Empty)) Application.LoadLevel("Menu");
                else 
                {
                    Application.LoadLevel(EncryptedPlayerPrefs.GetString("cinematicStage"));
                    EncryptedPlayerPrefs.SetString("cinematicStage", string.Empty);
                }
            }else if (levelSelectCutscene) 
            {
                levelSelectCutscene = false;
                TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(levelPanel.position));
            }else if (levelSelect2Cutscene) 
            {
                levelSelect2Cutscene = false;
                TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(levelPanel2.position));
            }else if (inGameCutscene) 
            {
                inGameCutscene = false;

                EncryptedPlayerPrefs.SetInt("playcutscene", 0);
                string nextLevel;

                // An empty cutsceneNextLevel means Menu; the key is emptied before the load so
                // each stored name is used once.
                if (!EncryptedPlayerPrefs.GetString("cutsceneNextLevel").Equals(string.Empty)) nextLevel = EncryptedPlayerPrefs.GetString("cutsceneNextLevel");
                else nextLevel = "Menu";

                EncryptedPlayerPrefs.SetString("cutsceneNextLevel", string.Empty);
                TweenPosition.Begin(nguiCamera.gameObject, 0f, nguiCamera.transform.parent.InverseTransformPoint(loadingPanel.position));
                Application.LoadLevel(nextLevel);
            }else{
                nguiCamera.transform.position = cutsceneMenuPanel.position;
            }
        }
    }
}
