/*
 * Stores checkpointNum as the global CurrentCheckpoint when the trigger activates.
 */
using UnityEngine;

public class CheckpointTrigger : CollisionTrigger {
	public int checkpointNum = 1;
	
	protected override void OnActivateAction() {
		Globals.SetVariable("CurrentCheckpoint", checkpointNum);
	}
}
