using UnityEngine;

/// <summary>
/// A base class for an event that continuously occurs to its manager as long as it remains in the manager's event dictionary.
/// </summary>
/// <remarks>
/// Unlike CameraEvents, PersistentCamEvents do not occupy the manager's event queue and instead are independent objects that
/// will affect the behavior of the manager, even when other regular events are being played. If a class inherits from PersistentCamEvent,
/// consider that Update(Camera) will be called every LateUpdate, and removing the event from the dictionary will require special handling.
/// </remarks>
public class PersistentCameraEvent {
	protected CameraManager manager;
	
	/// <summary>Set manager to be the specified manager.</summary>
	public virtual void Initialize(CameraManager man) {
		// Adding an event to persistentEvents does not call this; manager stays null until it is
		// called.
		manager = man;
	}
	
	/// <summary>A value indicating whether this event has been paused.</summary>
	protected bool isPaused = false;
	
	/// <summary>Update the template of this event. If overridding, you should call the base method </summary>
	/// <remarks>
	/// This method should be overridden with statements that perform the actions of this event, but the base method should
	/// also be called within the overriden method in order to handle the states necessary for proper event execution.
	/// </remarks>
	/// <param name="cam">The camera that this event should modify.</param>
	public virtual void Update(Camera cam) {
	}
	
	/// <summary>Pauses this event.</summary>
	public virtual void Pause() {
		// Only sets the flag; the manager still calls Update every frame, so overrides must check
		// isPaused.
		isPaused = true;
	}
	
	/// <summary>Unpauses this event.</summary>
	public virtual void Resume() {
		isPaused = false;
	}
	
	/// <summary>Resets the event to prepare it to restart.</summary>
	public virtual void Reset() {
		// Only clears the pause. CameraManager.Reset never calls this and leaves persistent events
		// in the dictionary.
		isPaused = false;
	}
}
