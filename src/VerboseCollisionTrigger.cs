using UnityEngine;

/// <summary>
/// A trigger activated by a collision.
/// 
/// NOTE: when adding a new Trigger class deriving from this,
/// It MUST override OnActivateAction() for the script to take ANY action.
/// </summary>
public abstract class VerboseCollisionTrigger : GameScript {
	/// <summary>
	/// If set to true, this script will be deactivated after the first trigger.
	/// Note that the script can still be activated by other triggers even once this is set to true.
	/// </summary>
	public bool oneShotTrigger = false;
	
	/// <summary>
	/// Controls whether the OnActivateAction function should be called on collision enter.
	/// </summary>
	public bool enterActivates = true;
	
	/// <summary>
	/// Controls whether the OnActivateAction function should be called on collision stay.
	/// </summary>
	public bool stayActivates = false;
	
	/// <summary>
	/// Controls whether the OnActivateAction function should be called on collision exit.
	/// </summary>
	public bool exitActivates = false;
	
	/// <summary>
	/// Once set, this instance ignores all further activations; unlike ScriptTrigger,
	/// isScriptActive stays unchanged.
	/// </summary>
	protected bool neverUseAgain = false;
	
	/// <summary>
	/// Based on whether the script is set to be a one shot trigger,
	/// removes the trigger from operation.
	/// Then calls OnActivateAction()
	/// </summary>
	public void OnActivate (Collision col) 
	{	
		// Activation needs both the script to be active and the one-shot not yet spent.
		if (!neverUseAgain && isScriptActive)
		{
			// The flag is set before the action runs, so a reentrant activation from inside the
			// action is ignored.
			if (oneShotTrigger) 
				neverUseAgain = true;
			
			OnActivateAction(col);
		}
	}
	
	/// <summary>
	/// If <code>enterActivates</code> is set to true,
	/// executes OnActivateAction()
	/// </summary>
	void OnCollisionEnter (Collision col) {
		if (enterActivates) OnActivate(col);
	}
	
	/// <summary>
	/// If <code>stayActivates</code> is set to true,
	/// executes OnActivateAction()
	/// </summary>
	void OnCollisionStay (Collision col) {
		// Stay can fire every physics step while contact lasts, so the action may run many times
		// unless oneShotTrigger is set.
		if (stayActivates) OnActivate(col);
	}

	/// <summary>
	/// If <code>exitActivates</code> is set to true,
	/// executes OnActivateAction()
	/// </summary>
	void OnCollisionExit (Collision col) {
		if (exitActivates) OnActivate(col);
	}
	
	/// <summary>
	/// The collision is passed through so derived actions can inspect the contact.
	/// </summary>
	protected virtual void OnActivateAction(Collision col) {}
}
