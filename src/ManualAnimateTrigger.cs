/*
 * Each touch activation advances the assigned AnimatedSprite by one frame.
 */
using UnityEngine;

public class ManualAnimateTrigger : TouchTrigger {

    public AnimatedSprite sprite;

    protected override void OnActivateAction()
    {
        sprite.NextFrame();
    }
}
