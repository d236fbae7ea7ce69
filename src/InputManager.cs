/*
 * Turns keyboard and NGUI input into gameplay actions each frame. The arrow keys set the
 * Controller's angular velocity, Space jumps, Escape opens or closes the pause menu, and Backspace
 * or either Shift key stops rotation on both the Controller and the Player. Pausing freezes time
 * through Time.timeScale, lowers the audio listener volume and blocks rotation on the Controller.
 * The application-pause hook reuses the same pause path.
 */
using UnityEngine;


public class InputManager : MonoBehaviour
{
	
	private static InputManager _instance;
	

	public bool paused = false;
	public bool areyousure = false;
	public bool complete = false;
	
	//player can jump when jump is true
	public bool jump = true;
	
	
	#region Properties
	public static InputManager Instance
	{
		get
		{
			// This is a lazy lookup. FindObjectOfType runs only while the cache is null, so if the
			// scene has no InputManager the search repeats on every access and null is returned.
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof( InputManager ) ) as InputManager;
			}
			
			return _instance;
		}
	}
	#endregion
	
	void Start()
	{
		// NGUI events that hit no widget are routed to this object, so OnClick below fires for
		// taps on empty screen space.
		UICamera.fallThrough = this.gameObject;
	}
	
	void Update()
	{
		// Up gives the negative flick velocity and Down the positive one. Up wins when both are
		// held, and with neither held the Controller's velocity is left as it was.
		if( Input.GetKey( KeyCode.UpArrow ) )
		{
			Controller.Instance.AngularVelocity = -1.0f * Controller.Instance.maxVelocityOnFlick;
		}
		else if( Input.GetKey( KeyCode.DownArrow ) )
		{
			Controller.Instance.AngularVelocity = 1.0f * Controller.Instance.maxVelocityOnFlick;
		}
		
		if( Input.GetKeyDown( KeyCode.Space ) && this.jump == true )
		{
			Player.Instance.Jump();
		}
		
		if( Input.GetKeyDown( KeyCode.Escape ) )	
		{
			pause();
		}
		
		if(Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
		{
			Controller.Instance.AngularVelocity = 0;
			Player.Instance.AngularVelocity = 0;
		}
	}
	

	
	private void OnClick()
	{
		Player.Instance.Jump();
	}
	
	private void OnEnable()
	{
		Controller.Instance.enabled = true;
	}
	
	private void OnDisable()
	{
		if( Application.isPlaying )
		{
			Controller.Instance.enabled = false;
		}
	}
	
	void pause()
	{
		// Nothing happens while Player.moreLives is true. If the are-you-sure screen is flagged,
		// Escape backs out of it and clears the flag instead of toggling pause.
		if (Player.Instance.moreLives == false)
		{
		if (areyousure == false)
		{
		if (paused == false )
		{
			Controller.Instance.clockwiseEnabled = false;
			Controller.Instance.counterclockwiseEnabled = false;
			AudioListener.volume = 0.4f;
			//set paused menu to active
			NGUITools.SetActive(PauseScreen.Instance.pausedPanel.gameObject, true);
			if(ManualCutsceneTrigger.Instance != null)
			{
				ManualCutsceneTrigger.Instance.enabled = false;
			}
			
			// A time scale of 0 freezes all time-scaled updates until the resume branch sets it
			// back to 1.
			Time.timeScale = 0;
			paused = true;
		}
		else
		{
			if(ManualCutsceneTrigger.Instance != null)
			{
				ManualCutsceneTrigger.Instance.enabled = true;
			}
			NGUITools.SetActive(PauseScreen.Instance.pausedPanel.gameObject, false);
			
			Time.timeScale = 1;
			AudioListener.volume = 1;
			paused = false;
			Controller.Instance.clockwiseEnabled = true;
			Controller.Instance.counterclockwiseEnabled = true;
		}
			}
			else
			{
				AreYouSureScreen.Instance.OnBackButtonClicked();
				areyousure = false;
			}
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		//on pause call the pause function but only if the game isn't already paused and not at the end of a level/game over
		if (pauseStatus)
		{
			// Only the switch to background pauses, and only when no end-of-level or game-over
			// screen is showing. Returning from the background does nothing, so the game waits on
			// the pause menu.
			if (paused == false && 
				LevelCompleteScreen.Instance.gameObject.activeSelf == false &&
				ScoreBreakdownScreen.Instance.gameObject.activeSelf == false &&
				GameOverScreen.Instance.gameObject.activeSelf == false)
			{
				if (Player.Instance.moreLives == false)
				{
					pause();
				}
			}
		}
	}
}
