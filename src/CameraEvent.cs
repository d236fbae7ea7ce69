using UnityEngine;

/// <summary>A base class for an event that occurs to a camera and its manager. </summary>
/// <remarks>This class is meant to be overridden. </remarks>
public class CameraEvent {
	/// <summary>The CameraManager that this object belongs to.</summary>
	protected CameraManager manager;
	/// <summary>Set manager to be the specified manager.</summary>
	public virtual void Initialize(CameraManager man) {
		// Must be set before Update runs, since a finished event calls back into the manager.
		manager = man;
	}
	
	/// <summary>A value indicating whether this event has finished, in which case the manager should move onto the next event. </summary>
	protected bool isFinished = false;
	/// <summary>A value indicating whether this event has been paused.</summary>
	protected bool isPaused = false;
	
	/// <summary>Update the template of this event. If overridding, you should call the base method </summary>
	/// <remarks>
	/// This method should be overridden with statements that perform the actions of this event, but the base method should
	/// also be called within the overriden method in order to handle the states necessary for proper event execution.
	/// </remarks>
	/// <param name="cam">The camera that this event should modify.</param>
	public virtual void Update(Camera cam) {
		// Checked every frame; while isFinished is set the manager resets this event and moves on.
		if(isFinished) {
			manager.OnEventFinished();
		}
	}
	
	/// <summary>Pauses this event.</summary>
	public virtual void Pause() {
		// Only sets the flag; the manager keeps calling Update, so overrides must check isPaused.
		isPaused = true;
	}
	
	/// <summary>Unpauses this event.</summary>
	public virtual void Resume() {
		isPaused = false;
	}
	
	/// <summary>Resets the event to prepare it to restart.</summary>
	public virtual void Reset() {
		// Clears the pause and finished flags; the manager calls this before dropping an event.
		isPaused = false;
		isFinished = false;
	}
}
