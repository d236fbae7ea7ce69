/*
 * When activated, finds every collider within explosionRadius of this object and sends Die to the
 * registered Player if it is among them; an editor gizmo draws the radius, red while the script is
 * active.
 */
using UnityEngine;

public class BombTrigger : TimedTrigger 
{
	public float explosionRadius = 1;
	
	protected override void OnActivateAction() 
	{
		// Colliders touching or inside the sphere count, and an empty result has no effect.
		Collider[] hitColliders = Physics.OverlapSphere(this.gameObject.transform.position, explosionRadius);
		
		foreach (Collider collider in hitColliders) 
		{
			Player player = (Player)Globals.GetVariable("Player");
			
			if (collider.gameObject == player.gameObject) 
			{
				player.SendMessage("Die");	
			}
		}
	}
	
	/// <summary>
	/// Draws white sphere when not active and red when active
	/// </summary>
	void OnDrawGizmos()
	{	
		Vector3 myPosition = this.transform.position;
		if(isScriptActive)
		{
			Gizmos.color = Color.red;
		}
		else
		{
			Gizmos.color = Color.white;
		}
		
		// Draw border
		Gizmos.DrawWireSphere(myPosition, explosionRadius);
	}
}
