using UnityEngine;
/// <summary>
/// Simple trigger exposes a boolean and sets the activation of the game object it's attached to.
/// </summary>
public class TimedActivateTrigger : TimedTrigger
{
    public bool targetGameObject = false;
    public bool activate = true;
    public bool targetScripts = true;

    override protected void OnActivateAction()
    {
        if (targetGameObject == true)
        {
            // Turning the object off also stops its FixedUpdate, so a repeating timer on it halts
            // until the object is re-enabled.
            gameObject.SetActive(activate);
        }
        if (targetScripts == true)
        {
            string message = activate ? "Activate" : "Deactivate";
            // DontRequireReceiver keeps this from erroring when no script on the object handles
            // the message.
            gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
