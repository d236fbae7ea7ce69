using UnityEngine;

/// <summary>
/// A trigger activated by a collider (which must be marked as a trigger collider).
/// 
/// NOTE: when adding a new Trigger class deriving from this,
/// It MUST override OnActivateAction() for the script to take ANY action.
/// </summary>
public abstract class ScriptTrigger : GameScript {
	/// <summary>
	/// If set to true, this script will be deactivated after the first trigger.
	/// Note that the script can still be activated by other triggers even once this is set to true.
	/// </summary>
	public bool oneShotTrigger = false;
	
	/// <summary>
	/// Together with isScriptActive, this blocks reactivation after a one-shot trigger.
	/// </summary>
	protected bool neverUseAgain = false;
	
	/// <summary>
	/// Based on whether the script is set to be a one shot trigger,
	/// removes the trigger from operation.
	/// Then calls OnActivateAction()
	/// </summary>
	public void OnActivate () 
	{	
		if (!neverUseAgain && isScriptActive)
		{
			if (oneShotTrigger) 
			{
				// Both flags are cleared before the action, so the action itself may reactivate
				// the script, but neverUseAgain still blocks this path.
				isScriptActive = false;
				neverUseAgain = true;
			}
			
			OnActivateAction();
		}
	}
	
	protected virtual void OnActivateAction() {}
}
