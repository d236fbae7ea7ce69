using UnityEngine;

public class StageSelectionButton : MonoBehaviour {

    public StageSelect stageSelector; //Reference to the stageSelector
    public int stageIndex;

    void OnClick()
    {
        // Passes this button's index to the selector, so each button needs a distinct stageIndex.
        stageSelector.OnStageSelected(stageIndex); //Call on stage selected when this button is clicked.
    }
    
}
