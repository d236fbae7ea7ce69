/*
 * When the player comes back to life, sets each GameObject in objectsToRevive active and calls
 * Reset on each entry in scriptsToReset, skipping an array that is null.
 */
using UnityEngine;

public class CheckpointReviveTrigger : ReviveTrigger
{
	public GameObject[] objectsToRevive;
	public Resettable[] scriptsToReset;

	public int checkpointNum = 1;
	
	protected override void OnActivateAction()
	{
		if (objectsToRevive != null)
		{
			for (int i = 0; i < objectsToRevive.Length; i++)
			{
				objectsToRevive[i].active = true;
			}
		}
		
		if (scriptsToReset != null)
		{
			for (int i = 0; i < scriptsToReset.Length; i++)
			{
				scriptsToReset[i].Reset();
			}
		}
	}
}
