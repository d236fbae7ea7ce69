/*
 * On activation, adds wattValue to the global Watts integer and deactivates this object.
 */
using UnityEngine;

public class WattTrigger : CollisionTrigger
{
	public int wattValue = 1;
	
	protected override void OnActivateAction()
	{
		int watts = (int)Globals.GetVariable("Watts");
		int newWatts = watts + wattValue;
		Globals.SetVariable("Watts", newWatts);
		this.gameObject.active = false;
	}
}
