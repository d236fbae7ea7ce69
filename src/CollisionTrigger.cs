using UnityEngine;

public abstract class CollisionTrigger : ScriptTrigger
{
	public bool enterActivates = true;
	public bool stayActivates;
	public bool exitActivates;
	
	/// <summary>
	/// Set on every collision enter from any collider, not only the player; subclasses use it as
	/// the start of a damage timer.
	/// </summary>
	protected float lastEnteredEvent;
	
	virtual public void OnCollisionEnter(Collision col)
	{
		lastEnteredEvent = Time.time;
		
		// Only activate the trigger if you hit the player
		if (col.collider.GetComponent<Player>() && enterActivates) {
			OnActivate();
		}
	}
	
	public void OnCollisionStay(Collision col)
	{
		// Only activate the trigger if you hit the player
		if (col.collider.GetComponent<Player>() && stayActivates) {
			OnActivate();
		}
	}
	
	virtual public void OnCollisionExit(Collision col)
	{
		// Only activate the trigger if you hit the player
		if (col.collider.GetComponent<Player>() && exitActivates) {
			OnActivate();
		}
	}
}
