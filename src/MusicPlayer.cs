using UnityEngine;
using System.Linq;

public class MusicPlayer : GameScript {
	public float volume = 1;
	public AudioClip introSlice;
	public AudioClip[] interchangableSlices;
	public string soundsPath;
	
	AudioClip nextClip;
	float lastAudioTime;
	float clipLength;
	
	// Use this for initialization
	void Start () 
	{
		// these lines are a long-winded way to convert an object[] to an AudioClip[]
		interchangableSlices = Resources.LoadAll(soundsPath).Select(i => i as AudioClip).ToArray();
		
		// The intro always plays first; only the slices after it are random.
		audio.clip = introSlice;
		audio.Play();
		clipLength = introSlice.length;
		lastAudioTime = Time.time;
		
		nextClip = chooseNextClip();
	}
	
	protected float timeDeactivated;
	// Update is called once per frame
	void Update () {
		// Switches once the current clip's length has passed since it started; the next clip was
		// already picked.
		if(isScriptActive && (lastAudioTime + clipLength) < Time.time)
		{
			audio.clip = nextClip;
			audio.Play();
			lastAudioTime = Time.time;
			clipLength = audio.clip.length;
			
			nextClip = chooseNextClip();
		}
	}
	
	/// <summary>
	/// Needs at least one slice; the same slice can come up twice in a row.
	/// </summary>
	AudioClip chooseNextClip() {
		// choose the new clip randomly
		AudioClip newClip = interchangableSlices[Random.Range(0, interchangableSlices.Length)];
		
		return newClip;
	}
	
	public override void Activate()
	{
		// Shifts the clip timer by the paused span, e.g. deactivated at 10 and activated at 14
		// adds 4.
		timeDeactivated = Time.time - timeDeactivated;
		lastAudioTime += timeDeactivated;
		
		base.Activate();
	}
	
	public override void Deactivate()
	{
		timeDeactivated = Time.time;
		
		base.Deactivate();
	}
	
	void OnCutsceneStarted() {
		Deactivate();
	}
	
	void OnCutsceneFinished() {
		Activate();
	}
}
