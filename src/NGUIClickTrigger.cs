/*
 * Forwards each OnClick message it receives to the inherited OnActivate call.
 */
using UnityEngine;

public class NGUIClickTrigger : ScriptTrigger
{
    public void OnClick()
    {
        OnActivate();
    }
}
