/*
 * Keeps the saved watt total and a running tally of watts picked up since the last commit, and
 * shows both on UI labels. It also animates the shared watt material by cycling through textures.
 * Collect records each Watt once in a resettable list. ResetWatts takes those watts back and
 * resets them, and OnCheckpointHit keeps them by clearing the list. CommitCollectedWatts adds the
 * tally to the total and saves it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Maintain the total number of watts that the user has.
/// Display the numbers of watts that the user has and has collected.
/// </summary>
public class WattManager : GameScript {
	/// <summary>
	/// Awake sets this; a second manager destroys its own component and leaves the first one in
	/// place.
	/// </summary>
	public static WattManager Instance;
	
	public UILabel[] totalWattsLabels;
	public string prefKey = "watts";
	public UILabel collectedWattsLabel;
	public float frameRate;
	
	public Material wattMaterial;
	public Texture2D[] textures;
	public bool setsWattTexture = true;
	
	private int _numWatts;
	public int NumWatts { get { return _numWatts; } }
	public int wattsGathered { get; set; }
	
	private List<Watt> resettableWatts;
	private float secondsPerFrame;
	private float timeLastUpdated;
	private int currentFrameIndex;
	
	void Awake()
	{
		if (Instance != null)
		{
			Debug.LogError ("Started the level with more than one WattManager. Destroying one.");
			Destroy (this);
			return;
		}
		
		Instance = this;
	}
	
	void Start ()
	{
		// Loads the total stored under prefKey, or 0 if nothing is stored yet.
		_numWatts = EncryptedPlayerPrefs.GetInt(prefKey, 0);
		
		UpdateIndicators ();
		
		// For example, a frameRate of 10 gives 0.1 s per texture.
		secondsPerFrame = 1f / frameRate;
		
		resettableWatts = new List<Watt>();
	}
	
	void Update()
	{
		// Advances at most one texture per Update and wraps back to the first texture after the
		// last.
		if (setsWattTexture && (timeLastUpdated + secondsPerFrame < Time.time))
		{
			// Move to next frame
			currentFrameIndex++;
			
			if (currentFrameIndex >= textures.Length)
			{
				currentFrameIndex = 0;
			}
			
			wattMaterial.SetTexture("_MainTex", textures[currentFrameIndex]);
			
			timeLastUpdated = Time.time;
		}
	}
	
	public void UpdateIndicators ()
	{
		// Re-reads the stored total, so any unsaved change to _numWatts is replaced.
		_numWatts = EncryptedPlayerPrefs.GetInt(prefKey, 0);
		
		foreach(UILabel label in totalWattsLabels)
		{
			label.text = _numWatts.ToString();
		}
	}
	
	public void Collect(Watt collectedWatt)
	{
		// This tries to prevent the Watt from being added more than once.
		if (!resettableWatts.Contains(collectedWatt))
		{
			wattsGathered += collectedWatt.wattValue;
			
			updateWattIndicator();
			
			resettableWatts.Add(collectedWatt);
		}
	}
	
	public void ResetWatts()
	{
		// Only watts still in the list are taken back and reset.
		int wattValueToDeduct = 0;
		foreach (Watt w in resettableWatts)
		{
			wattValueToDeduct += w.wattValue;
			w.Reset();
		}
		
		wattsGathered -= wattValueToDeduct;
		
		resettableWatts.Clear();
		
		updateWattIndicator();
	}
	
	public void OnCheckpointHit()
	{
		resettableWatts.Clear();
	}
	
	private void updateWattIndicator()
	{
		if (collectedWattsLabel) {
			collectedWattsLabel.text = wattsGathered + " W";
		}
	}
	
	public void CommitCollectedWatts()
	{
		// wattsGathered still counts the watts of the list that a checkpoint cleared.
		_numWatts += wattsGathered;
		
		resettableWatts.Clear();
		
		// Saving must come before UpdateIndicators, which reloads _numWatts from prefs and would
		// otherwise drop the added watts.
		SaveWatts();
		
		UpdateIndicators();
	}
	
	public void SaveWatts()
	{
		EncryptedPlayerPrefs.SetInt(prefKey, _numWatts);
	}
}
