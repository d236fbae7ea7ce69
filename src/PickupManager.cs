/*
 * Singleton tracking the pickups collected since the last checkpoint and the total watts gathered.
 * Collect lists each pickup and adds a Watt's value; ResetPickups reactivates the listed pickups
 * and subtracts their watts, and OnCheckpointHit clears the list so they stay collected. The first
 * watt may fly to the indicator as a tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PickupManager : GameScript 
{
	public static PickupManager Instance;
	public int wattsGathered { get; set; }
	
	private List<Resettable> resettablePickups;
	
	public UILabel wattLabel;
	public Camera wattCamera;
	public GameObject wattIndicator;
	public GameObject wattPanel;
	public bool showWattTutorial;
	public float tutorialWattSpeed;
	private bool startedTutorial;
	private bool finishedTutorial;
	
	void Awake()
	{
		if (Instance != null)
		{
			Debug.LogError ("Started the level with more than one " + GetType() + ". Destroying one.");
			Destroy (this);
			return;
		}
		
		Instance = this;
	}
	
	void Start ()
	{
		resettablePickups = new List<Resettable>();
	}
	
	public bool Collect(Resettable pickup)
	{
		resettablePickups.Add(pickup);
	
		Watt wattScript = pickup as Watt;
		
		if (wattScript != null)
		{
			wattsGathered += wattScript.wattValue;
			
			if (showWattTutorial && !finishedTutorial)
			{
				if (!startedTutorial)
				{
					StartCoroutine(showTutorial(wattScript));
					// Returning false keeps this first watt active so the coroutine can move it;
					// the coroutine hides it itself.
					return false;
				}
			}
			else
			{
				updateWattIndicator();
			}
		}
		
		return true;
	}
	
	public void ResetPickups()
	{
		int wattValueToDeduct = 0;
		foreach (Resettable p in resettablePickups)
		{
			// If we're a Watt
			if (p is Watt)
			{
				wattValueToDeduct += ((Watt)p).wattValue;
			}
			
			p.Reset();
		}
		
		// Example: watts worth 1 and 5 collected since the checkpoint lower wattsGathered by 6,
		// undoing only this stretch.
		wattsGathered -= wattValueToDeduct;
		
		resettablePickups.Clear();
		
		updateWattIndicator();
	}
	
	public void OnCheckpointHit()
	{
		resettablePickups.Clear();
	}
	
	private void updateWattIndicator()
	{
		if (wattLabel) {
			wattLabel.text = wattsGathered.ToString();
		}
	}
	
	public int getWattsGathered() {
		return wattsGathered;
	}
	
	public void setWattsGathered(int newWatts) {
		wattsGathered = newWatts;
	}
	
	/// <summary>
	/// Coroutine that displays the tutorial on the Watt indicator.  Moves the Watt toward the Watt indicator, postioning it at the Watt panel.
	/// </summary>
	/// <param name='wattToMove'>Watt to move.</param>
	IEnumerator showTutorial(Watt wattToMove)
	{
		startedTutorial = true;
		
		// Maps the indicator from the UI camera's screen into main-camera world space so the watt
		// can fly to it.
		Vector3 targetPosition = Camera.main.ScreenToWorldPoint(wattCamera.WorldToScreenPoint(wattIndicator.transform.position));
		Vector3 direction = targetPosition - wattToMove.transform.position;
		
		float moveAmount = tutorialWattSpeed * Time.deltaTime;
		
		// The target is recomputed each frame, but each step uses the direction from the previous
		// frame; the loop ends once the remaining distance is within one step.
		while (direction.magnitude > moveAmount)
		{
			moveAmount = tutorialWattSpeed * Time.deltaTime;
			
			targetPosition = Camera.main.ScreenToWorldPoint(wattCamera.WorldToScreenPoint(wattIndicator.transform.position));
			
			wattToMove.transform.position += direction.normalized * moveAmount;
			
			direction = targetPosition - wattToMove.transform.position;
			
			yield return null;
		}
		
		// Snap Watt to target position.
		wattToMove.transform.position = targetPosition;
		
		yield return null;
		
		wattToMove.gameObject.SetActive(false);
		wattPanel.SetActive(true);
		
		yield return new WaitForSeconds(0.25f);
		
		updateWattIndicator();
		
		finishedTutorial = true;
	}
}
