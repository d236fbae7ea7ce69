/*
 * Turns drags and flicks of one NGUI touch into rotation of this object about the forward axis,
 * and mirrors that rotation onto Player.Instance. OnPress records where and when the touch went
 * down. OnDrag rotates directly by the angle swept between drag points. Releasing a long, fast
 * enough touch sets AngularVelocity, which Update applies each frame and decays while the player
 * has a parent gear. Holding the touch still past a time threshold stops both spins. Update also
 * advances the tutorial's stop, clockwise and counterclockwise steps.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; a second Controller removes its own component.
    /// </summary>
    public static Controller Instance;
	/// <summary>
	/// Signed spin rate in degrees of touch angle per second. Positive values run only while
	/// counterclockwiseEnabled is set, negative ones only while clockwiseEnabled is set.
	/// </summary>
	public float AngularVelocity { get; set; }
    private UICamera nguiCamera;

    /// <summary>
    /// Scales a touch angle in degrees into the amount passed to RotateAround. The player receives
    /// -rot / factor, which is the negated raw angle. Example: 30 degrees swept with 0.01 rotates
    /// this transform by 0.3 and the player by -30.
    /// </summary>
    public float playerToValveRotationFactor = 0.01f;
    /// <summary>
    /// Measured in inches, as computed in OnPress.
    /// </summary>
    public float minFlickDistance;
    /// <summary>
    /// Measured in inches per second, as computed in OnPress.
    /// </summary>
    public float minFlickSpeed;
    public bool clockwiseEnabled = true;
    public bool counterclockwiseEnabled = true;

    public bool tutorialEnabled = false;


    /// <summary>
    /// Upper bound on the spin speed after a flick, and the divisor that normalizes speed for the
    /// acceleration curve and for the player's speed mapping.
    /// </summary>
    public float maxVelocityOnFlick;
    public AnimationCurve decelerationCurve;
    public AnimationCurve accelerationCurve;
    public float checkpointDeceleration;

    /// <summary>
    /// Normalizes the time since the last flick into the decelerationCurve input; the curve's
    /// output is scaled by maxDecelerationRate into a per-second speed loss.
    /// </summary>
    public float maxDecelerationTime;
    public float maxDecelerationRate;

    /// <summary>
    /// Floor on the spin speed after a qualifying flick, applied with the flick's sign.
    /// </summary>
    public float minVelocityOnFlick;

    /// <summary>
    /// A touch held within stopPlayerDistanceThreshold screen pixels of its start for at least
    /// stopPlayerTimeThreshold seconds halts the spin.
    /// </summary>
    public float stopPlayerTimeThreshold = 0.2f;
	public float stopPlayerDistanceThreshold = 10.0f;

    /// <summary>
    /// Sentinel meaning no press is being tracked; touchId returns to it on every tracked release.
    /// </summary>
    private static int INVALID_TOUCH = -100;
    private int touchId = INVALID_TOUCH;
    private float touchDownTime;
    private Vector2 touchDownPosition;
    private Vector3 lastDragPosition;
    /// <summary>
    /// The drag point before lastDragPosition. On release, the flick angle spans two drag steps
    /// from here.
    /// </summary>
    private Vector3 twoDragPositionsAgo;
    private float lastFlickTime;

    /// <summary>
    /// Set by a flick and cleared by a stop-hold. While it is set and AngularVelocity is above 5.0,
    /// drags are ignored.
    /// </summary>
    private bool flicked;

    public GameObject controllerRightPosition;
    public GameObject controllerLeftPosition;
    
    private void Awake()
	{
		if( Instance == null ) {
			Instance = this;

			// Caches the NGUI camera for this layer; getRelativeWorldPosition looks it up again if
			// it is missing.
			nguiCamera = UICamera.FindCameraForLayer(gameObject.layer);
		}
		else {
			Debug.LogError("There was more than one Controller object. Destroying one.");
			// Destroys only this component, not its GameObject.
			Destroy(this);
		}
	}

	private void OnDrag(Vector2 delta)
	{
        if (!enabled || (flicked && AngularVelocity > 5.0f))
			return;

		// Only the touch recorded in OnPress drives rotation; other fingers are ignored.
		if( UICamera.currentTouchID == touchId ) {
			Vector3 pos = getRelativeWorldPosition(UICamera.lastTouchPosition);

			// Angle around this object's centre, wrapped into -180..180 degrees.
			float signedAngle = getSignedAngleBetweenTouches(lastDragPosition, pos);
			float rot = (signedAngle * playerToValveRotationFactor);

            // Drag positions advance only when the rotation is applied. If a direction is
            // disabled, the angle keeps accumulating from the last accepted point.
            if (rot > 0.0f)
            {
                if (counterclockwiseEnabled)
                {
                    transform.RotateAround(Vector3.forward, rot);
                    Player.Instance.Rotate(rot * -1f / playerToValveRotationFactor);

                    twoDragPositionsAgo = lastDragPosition;
                    lastDragPosition = pos;
                }
            }
            else if (rot < 0.0f)
            {
                if (clockwiseEnabled)
                {
                    transform.RotateAround(Vector3.forward, rot);
                    Player.Instance.Rotate(rot * -1f / playerToValveRotationFactor);

                    twoDragPositionsAgo = lastDragPosition;
                    lastDragPosition = pos;
                }
            }
        }
	}

    private void OnPress(bool touchIsDown)
    {
        if (!enabled)
            return;

        if (touchIsDown)
        {
            touchId = UICamera.currentTouchID;
            touchDownPosition = UICamera.lastTouchPosition;

            lastDragPosition = getRelativeWorldPosition(touchDownPosition);
            twoDragPositionsAgo = lastDragPosition;

            touchDownTime = Time.time;
        }
        else if (UICamera.currentTouchID == touchId)
		{
            //going by inches from touch down to releasing
            float dpi = Screen.dpi == 0 ? 160 : Screen.dpi;
            // Screen.dpi reports 0 when unknown, so 160 is used to keep the distance in inches
            // finite.
            float distance = (UICamera.lastTouchPosition - touchDownPosition).magnitude / dpi;

			//getting inches per sec (speed = inches/sec)
			float speed = distance / (Time.time - touchDownTime);

			if (distance > minFlickDistance && speed > minFlickSpeed)
			{
				Vector3 pos = getRelativeWorldPosition(UICamera.lastTouchPosition);

                // The angle from two drag steps ago, divided by one frame's delta time, estimates
                // the speed. Example: 6 degrees over 0.02 s gives 300 degrees per second.
                float signedAngle = getSignedAngleBetweenTouches(twoDragPositionsAgo, pos);
                float angularVelocity = signedAngle / Time.deltaTime;

                // The speed's fraction of maxVelocityOnFlick, clamped to 0..1, picks a multiplier
                // from accelerationCurve. Example: 300 with a max of 600 evaluates the curve at
                // 0.5.
                float ratio = accelerationCurve.Evaluate(Mathf.Clamp(Mathf.Abs(angularVelocity) / maxVelocityOnFlick, 0.0f, 1.0f));

                
                angularVelocity *= ratio;
                

                // A flick in the current direction adds to the spin, and an opposite flick
                // replaces it. Mathf.Sign(0) is 1, so from rest both branches give the new value.
                if (Mathf.Sign(angularVelocity) == Mathf.Sign(AngularVelocity))
                {
                    AngularVelocity += angularVelocity;
                }
                else
                {
                    AngularVelocity = angularVelocity;
                }


                // Clamps the result to plus or minus maxVelocityOnFlick. Otherwise a nonzero
                // magnitude below minVelocityOnFlick is raised to it, keeping its sign. Example:
                // -20 with a minimum of 50 becomes -50.
                if (Mathf.Abs(AngularVelocity) > maxVelocityOnFlick)
                {
                    AngularVelocity = Mathf.Clamp(AngularVelocity, -1f * maxVelocityOnFlick, maxVelocityOnFlick);
                }
                else if (AngularVelocity < 0.0f && AngularVelocity > -1f * minVelocityOnFlick)
                {
                    AngularVelocity = -1f * minVelocityOnFlick;
                }
                else if (AngularVelocity > 0.0f && AngularVelocity < minVelocityOnFlick)
                {
                    AngularVelocity = minVelocityOnFlick;
                }


                lastFlickTime = Time.time;
                flicked = true;
			}

            // A tracked release always ends tracking, whether or not it was a flick.
            touchId = INVALID_TOUCH;
		}
	}

	private void Update()
	{
		// Stop-hold check: a press is tracked and the latest touch position is still within the
		// distance threshold of where it went down.
		if (touchId != INVALID_TOUCH && Vector2.Distance(touchDownPosition, UICamera.lastTouchPosition) <= stopPlayerDistanceThreshold) 
		{
			if(Time.time - touchDownTime >= stopPlayerTimeThreshold)
			{
				AngularVelocity = 0.0f;
				Player.Instance.AngularVelocity = 0.0f;
                flicked = false;

                // Completing the tutorial's stop step enables jumping and moves the tutorial on to
                // its jump step.
                if (tutorialEnabled && Tutorial.Instance.stop)
                {
                    Tutorial.Instance.stop = false;
                    Tutorial.Instance.index = 0;
                    Player.Instance.jumpEnabled = true;
                    Tutorial.Instance.jump = true;
                    Tutorial.Instance.OnTutorialSuccess();

                }
			}
		}	
		
		// Approximately avoids acting on float residue near zero.
		if (!Mathf.Approximately(AngularVelocity, 0.0f))
		{
			if (AngularVelocity < 0.0f)
			{
                if (clockwiseEnabled)
                {
                    transform.RotateAround(Vector3.forward, AngularVelocity * Time.deltaTime * playerToValveRotationFactor);

                    // The player's speed maps linearly from |AngularVelocity| / maxVelocityOnFlick
                    // onto 0..Player.maxAngularVelocity, with the opposite sign. Lerp clamps the
                    // ratio at 1. Example: -300 with a max of 600 gives ratio 0.5, so the player
                    // gets plus half its max.
                    float ratio = Mathf.Abs(AngularVelocity / maxVelocityOnFlick);
                    Player.Instance.AngularVelocity = -1.0f * Mathf.Lerp(0f, Player.Instance.maxAngularVelocity, ratio) * Mathf.Sign(AngularVelocity);
                    
                    // After the clockwise step, only counterclockwise spinning is allowed, and the
                    // tutorial moves to its counterclockwise step.
                    if (tutorialEnabled && Tutorial.Instance.clockwise)
                    {
                        Tutorial.Instance.clockwise = false;
                        Tutorial.Instance.index = 0;
                        Tutorial.Instance.counterclockwise = true;
                        counterclockwiseEnabled = true;
                        clockwiseEnabled = false;
                        Tutorial.Instance.OnTutorialSuccess();

                    }
                }
			}
			else if (AngularVelocity > 0.0f)
			{
                if (counterclockwiseEnabled)
                {
                    transform.RotateAround(Vector3.forward, AngularVelocity * Time.deltaTime * playerToValveRotationFactor);

                    float ratio = Mathf.Abs(AngularVelocity / maxVelocityOnFlick);
                    Player.Instance.AngularVelocity = -1.0f * Mathf.Lerp(0f, Player.Instance.maxAngularVelocity, ratio) * Mathf.Sign(AngularVelocity);

                    // After the counterclockwise step, both directions are enabled and the
                    // tutorial moves to its stop step.
                    if (tutorialEnabled && Tutorial.Instance.counterclockwise)
                    {
                        Tutorial.Instance.counterclockwise = false;
                        Tutorial.Instance.index = 0;
                        counterclockwiseEnabled = true;
                        clockwiseEnabled = true;

                        Tutorial.Instance.stop = true;
                        Tutorial.Instance.OnTutorialSuccess();

                    }
                }
			}

			// Decay happens only while the player has a parent gear; otherwise the spin continues
			// unchanged.
			if (Player.Instance.parentGear)
			{
				float deceleration = 0.0f;
				
				
				// A locked object uses the fixed checkpointDeceleration. Otherwise the loss
				// follows the curve over the time since the last flick.
				if (Player.Instance.lockedObj)
				{
					deceleration = checkpointDeceleration;
				}
				else
				{
                    deceleration = decelerationCurve.Evaluate((Time.time - lastFlickTime) / maxDecelerationTime) * maxDecelerationRate;
				}
				

                // During the tutorial's stop step there is no decay, so the spin lasts until the
                // player holds a touch to stop it.
                if (Tutorial.Instance && Tutorial.Instance.stop)
                {
                    deceleration = 0f;
                }

                // Reduces the magnitude by deceleration * deltaTime and restores the sign.
                // Example: 40 with a deceleration of 100 and a delta of 0.5 gives -10. The sign
                // then flips, so both spins are zeroed instead of reversing.
                float calcVelocity = (Mathf.Abs(AngularVelocity) - deceleration * Time.deltaTime) * Mathf.Sign(AngularVelocity);
				float sign = Mathf.Sign(AngularVelocity);

				if (sign != Mathf.Sign(calcVelocity))
				{
					calcVelocity = 0.0f;
					Player.Instance.AngularVelocity = 0.0f;
				}
				
				AngularVelocity = calcVelocity;
			}
		}
	}

	private void OnEnable()
	{
		// Needs Player.Instance to exist whenever this component is enabled.
		AngularVelocity = 0.0f;
		Player.Instance.AngularVelocity = 0.0f;
	}

	private Vector3 getRelativeWorldPosition(Vector2 screenPosition)
	{
		if (!nguiCamera)
		{
			nguiCamera = UICamera.FindCameraForLayer(gameObject.layer);
		}
		
		Vector3 worldPosition = nguiCamera.camera.ScreenToWorldPoint(screenPosition);
		// Returns the touch position relative to this object, so the Atan2 angles are measured
		// around its centre.
		return worldPosition - transform.position;
	}

    private float getSignedAngleBetweenTouches(Vector3 a, Vector3 b)
    {
        // The difference of polar angles in radians, wrapped to the shorter way round. Example: a
        // at 170 degrees and b at -170 degrees gives -340 degrees, which wraps to +20 degrees.
        float angle = Mathf.Atan2(b.y, b.x) - Mathf.Atan2(a.y, a.x);

        if (angle > Mathf.PI)
        {
            angle -= 2 * Mathf.PI;
        }
        else if (angle < -1f * Mathf.PI)
        {
            angle += 2 * Mathf.PI;
        }

        return angle * Mathf.Rad2Deg;
    }
}
