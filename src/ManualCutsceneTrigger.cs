/*
 * Advances the cutscene one frame per touch activation and deactivates the trigger once NextFrame
 * returns false, meaning no frames remain.
 */
using UnityEngine;

public class ManualCutsceneTrigger : TouchTrigger {

    private static ManualCutsceneTrigger _instance;
    public CutsceneController cutsceneController;
    
    public static ManualCutsceneTrigger Instance
    {
        get
        {
            // Found lazily and cached; null while none is in the scene.
            if (_instance == null) _instance = (ManualCutsceneTrigger)FindObjectOfType(typeof(ManualCutsceneTrigger));
            return _instance;
        }
    }
    
    protected override void OnActivateAction()
    {
        bool hasMoreFrames = cutsceneController.NextFrame();
        if (!hasMoreFrames) Deactivate();
    }
}
