/*
 * Shows the level time as m:ss after subtracting tutorialTime. In the sabotage scene it instead
 * counts down from sabotageTime and stops at zero.
 */
using UnityEngine;

public class TimeLabel : MonoBehaviour {

	static TimeLabel _instance;
	public static TimeLabel Instance
	{
		get{ return _instance; }
	}

	public UILabel timeLabel;
    public int tutorialTime;
    public int sabotageTime = 120;

	void Awake() {

		_instance = this;
	}

	void Update () {
		
        // For example, 135 seconds since load with tutorialTime 10 gives 125, shown as 2:05.
        int time = (int)Time.timeSinceLevelLoad - tutorialTime;

		int minutes = time / 60;
		int seconds = time % 60;

        if (Application.loadedLevelName.Equals("5D_sabotage"))
        {
            // The countdown uses Globals.CurrentTime, not the time since the level loaded.
            time = sabotageTime - (int)Globals.CurrentTime - tutorialTime;

            if (time < 0)
            {
                time = 0;
            }

		    minutes = time / 60;
		    seconds = time % 60;
        }

		timeLabel.text = minutes.ToString () + ":" + seconds.ToString ("D2");
	}
}
