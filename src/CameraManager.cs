using UnityEngine;

// This script goes on the camera object, and handles how the camera is positioned in the scene. It does this by sequentially customizing the camera based on "CameraEvents."

using System.Collections.Generic;

/// <summary>A script that manages the behavior of a camera in the scene. Offloads the task of determining position and orientation of a camera to small classes that are used once.</summary>
public class CameraManager : GameScript, Resettable {
	
	/// <summary>The camera attached to this script, if applicable.</summary>
	public Camera cam;
	/// <summary>
	/// Static, so the last CameraManager to Awake is the one returned.
	/// </summary>
	protected static CameraManager globalManager;
	
	/// <summary>An instance of a class that can be used to get the CameraManager attached to the camera. Useful if you do not have a GameObject reference to the camera for some reason.</summary>
	/// <value>The global manager.</value>
	public static CameraManager GlobalManager { get
		{
			// Null until some manager's Awake runs; logs an error and returns null rather than
			// throwing.
			if(globalManager == null) {
				Debug.LogError("CameraManager not attached to any game object, or GlobalManager property used before Awake was called.");
				return null; 
			} else return globalManager;
		} 
	}
	
	public Dictionary<string, PersistentCameraEvent> persistentEvents;
	protected CameraEvent currentEvent;
	protected List<CameraEvent> eventQueue;
	
	void Awake() {
		globalManager = this;
		if(cam == null) {
			cam = gameObject.GetComponent<Camera>();
		}
		
		if(cam == null) {
			 Debug.LogError("CameraManager on " + gameObject.name + " could not find a suitable camera to use.");
		}
		
		eventQueue = new List<CameraEvent>();
		persistentEvents = new Dictionary<string, PersistentCameraEvent>();
	}
	
	/// <summary>Update the state of the current CameraEvent.</summary>
	void LateUpdate() {
		// While deactivated, neither the current event nor persistent events update.
		if(isScriptActive)
		{
			if(currentEvent != null) {
				currentEvent.Update(cam);
			}
			
			// Persistent events run after the current event, so their camera changes apply last.
			// Changing the dictionary from inside an Update here throws.
			foreach(PersistentCameraEvent evt in persistentEvents.Values) {
				evt.Update(cam);
			}
		}
	}
	
	/// <summary>Called when a CameraEvent has finished, at which point the next event is played or the camera returns to the default behavior.</summary>
	public void OnEventFinished() {
		// Reached from the current event's Update, so currentEvent is not null. The queue is first
		// in, first out.
		currentEvent.Reset();
		if(eventQueue.Count > 0) {
			currentEvent = eventQueue[0];
			eventQueue.RemoveAt(0);
		} else {
			currentEvent = null;
		}
	}
	
	/// <summary>Add a camera event for later in the sequence.</summary>
	public void AddEvent(CameraEvent camEvent) {
		eventQueue.Add(camEvent);
	}
	
	/// <summary>Add a camera event to occur after the current one.</summary>
	public void PlayEventNext(CameraEvent camEvent) {
		// Goes to the front, ahead of events added earlier with AddEvent.
		eventQueue.Insert(0, camEvent);
	}
	
	/// <summary>Changes the event being played immediately. Make sure the current event is paused before changing away from it.</summary>
	public void SetEvent(CameraEvent camEvent) {
		if(currentEvent != null) {
			// The replaced event is reset but not finished, so the queue does not advance.
			currentEvent.Reset();
		}
		currentEvent = camEvent;
	}
	
	public override void Activate()
	{
		base.Activate();
		
		// Both activating and deactivating drop the current and queued events; persistent events
		// are kept.
		Reset();
	}
	
	public override void Deactivate()
	{
		base.Deactivate();
		
		Reset();
	}
	
	public void Reset() {
		currentEvent = null;
		eventQueue.Clear();
	}
}
