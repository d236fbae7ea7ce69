/*
 * Singleton tutorial driver. Start locks the rotation and jump controls and hides the time label,
 * then a coroutine waits 1.5 seconds before it shows the popup and the first arrow sprite,
 * mirrored according to the ControlLeft preference. Update then steps the sprite through one of
 * four name lists at fps frames per second. The clockwise, counterclockwise, jump and stop flags
 * choose the list, and all lists share one frame index.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
	/// <summary>
	/// Assigned only in Start, so Instance is null for callers that run earlier.
	/// </summary>
	static Tutorial _instance;
	public static Tutorial Instance {
		get {
			return _instance;
		}
	}
	public bool clockwise = true, counterclockwise, stop, jump;
	public bool active = true;
	public UISprite tutorialSprite;
	public UILabel clockwiseLabel;
	public UILabel counterclockwiseLabel;
	public UILabel stopLabel;
	public UILabel jumpLabel;
	public UILabel checkpointLabel;
	public UILabel healthTutorialLabel;
	public UIPanel popupBackground;
	public Camera panCamera;
	public float cameraPanSpeed1, cameraPanSpeed2;
	public UILabel panLabel;
	public AudioClip[] successSounds;
	/// <summary>
	/// Seconds accumulated since the last sprite change; fps is the number of sprite changes per
	/// second.
	/// </summary>
	float delta = 0.0f;
	int fps = 1;
	/// <summary>
	/// Shared by every list, so after a flag switch the animation continues from the current
	/// position and wraps to 0 at the new list's length.
	/// </summary>
	public int index = 0;
	
	public bool checkpointTutorial = true, damageTutorial = true;
	
	public string[] ClockwiseList;
	public string[] CounterclockwiseList;
	public string[] StopList;
	public string[] JumpList;
	
	// Use this for initialization
	void Start () {
		_instance = this;
        active = false;
        NGUITools.SetActive(TimeLabel.Instance.timeLabel.gameObject, false);
        StartCoroutine(WaitAndShowTutorial());
        // Only clockwise input is re-enabled when the popup appears; counterclockwise and jump
        // stay off here.
        Controller.Instance.tutorialEnabled = true;
        Controller.Instance.clockwiseEnabled = false;
        Controller.Instance.counterclockwiseEnabled = false;
        Player.Instance.jumpEnabled = false;
    }

	IEnumerator WaitAndShowTutorial() {
		yield return new WaitForSeconds(1.5f);
        active = true;
		NGUITools.SetActive(popupBackground.gameObject, true);
		// A value of 0 keeps the X scale positive and starts on the clockwise list; any other
		// value makes it negative and starts on the counterclockwise list.
		if(EncryptedPlayerPrefs.GetInt("ControlLeft") == 0)
		{
			//clock first, reset X scale so arrow faces the right
			Vector3 scl = tutorialSprite.transform.localScale;
			if(scl.x < 0) {
				scl.x *= -1;
				tutorialSprite.transform.localScale = scl;
			}
			tutorialSprite.spriteName = ClockwiseList[0]; 
		}
		else
		{
			//counter-clock first, mirror X scale
			Vector3 scl = tutorialSprite.transform.localScale;
			if(scl.x >0) {
				scl.x *= -1;
				tutorialSprite.transform.localScale = scl;
			}
			tutorialSprite.spriteName = CounterclockwiseList[0]; 
		}
       
        NGUITools.SetActive(tutorialSprite.gameObject, true);
        Controller.Instance.clockwiseEnabled = true;
	}
	
	// Update is called once per frame
	void Update () {
        if (active && Application.isPlaying)
        {
            delta += Time.deltaTime;
            float interval = 1.0f / fps;
            if (interval < delta)
            {
                // Keeps the overshoot: with fps 1 and delta 1.02, the next interval starts from
                // 0.02.
                delta = (interval > 0.0f) ? delta - interval : 0.0f;
                // toggle animations here. separate arrows for if control
                // is flipped

                if (clockwise)
                {
                    // With flipped controls the clockwise flag shows the counterclockwise frames,
                    // and the counterclockwise flag below does the reverse.
                    if (EncryptedPlayerPrefs.GetInt("ControlLeft") == 0)
                    {
                        if (++index >= ClockwiseList.Length) index = 0;
                    	if (active) tutorialSprite.spriteName = ClockwiseList[index];
                    }
					else
					{
						if (++index >= CounterclockwiseList.Length) index = 0;
                    	if (active) tutorialSprite.spriteName = CounterclockwiseList[index];
					}
                    
                }

                // The flags are checked independently, so if several are set the index advances
                // once per set flag and the last matching block's frame is shown.
                if (counterclockwise)
                {
                    if (EncryptedPlayerPrefs.GetInt("ControlLeft") == 0)
                    {
                        if (++index >= CounterclockwiseList.Length) index = 0;
                        if (active) tutorialSprite.spriteName = CounterclockwiseList[index];
                    }
					else
					{
						if (++index >= ClockwiseList.Length) index = 0;
                    	if (active) tutorialSprite.spriteName = ClockwiseList[index];
					}
                }

                if (jump)
                {
                    if (++index >= JumpList.Length) index = 0;
                    if (active) tutorialSprite.spriteName = JumpList[index];
                }

                if (stop)
                {
                    if (++index >= StopList.Length) index = 0;
                    if (active) tutorialSprite.spriteName = StopList[index];
                }
            }
        }
	}
	
	public void OnTutorialSuccess() {
		// Random.Range with int arguments excludes the upper bound, so any clip can be chosen; the
		// array needs at least one entry.
		SoundPlayer.Instance.Play(successSounds[Random.Range(0, successSounds.Length)]);
	}
}
