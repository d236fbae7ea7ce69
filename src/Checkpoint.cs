/*
 * A charging station that the player must fully enter and then spin inside. OnTriggerStay locks
 * the Player to it once the player's sphere is wholly inside the trigger and has crossed, or sits
 * near, its local centre. Charge raises currentCharge from spin. Update drains it at
 * chargeDepletionRate while canLoseCharge is true, and both paths refresh the lights and gears.
 * Reaching amountChargeRequired runs onFullyCharged, which stores the time, may award a bonus,
 * saves every MovingObject's state, freezes the charge, can pan the camera to panCamera and back,
 * and ejects the player. Start, mid and end effect sprites and a looping audio source follow the
 * charge as it starts and ends.
 */
using UnityEngine;
using System.Collections;

public class Checkpoint : GameScript 
{
	public int checkpointNum = 1;
    public float bonusTime;
    public float bonusPoints;
    public Camera panCamera;
    public float cameraPanSpeed;
    public float ejectSpeed;
    public float ejectDeceleration;
    public float spinToChargeFactor;
    public float amountChargeRequired;
    public float chargeDepletionRate;
    public int numDiscreteLevels;
    
    public GameObject gear1;
    public float gear1RotationFactor;
    public GameObject gear2;
    public float gear2RotationFactor;
    
    public GameObject[] lights;
    
	public AnimatedSprite vfxStart;
	public AnimatedSprite vfxMid;
	public AnimatedSprite vfxEnd;

	public AudioClip light1Sound;
	public float light1SoundVolume = 1f;
	public AudioClip light2Sound;
	public float light2SoundVolume = 1f;
	public AudioClip light3Sound;
	public float light3SoundVolume = 1f;
	public AudioClip light3NoFixSound;     // used if all machines aren't fixed yet
	public float light3NoFixSoundVolume = 1f;

	public AudioClip releaseSound;
	public float releaseSoundVolume = 1f;
	public AudioClip onFinishedSound;
	public float onFinishedSoundVolume = 1f;
	public float onFinishedSoundDelay;
	public bool soundMufflesMusic;

    /// <summary>
    /// Set by the full-charge sequence and read by CheckpointActivatedObject; while true,
    /// OnTriggerStay will not lock the player again.
    /// </summary>
    public bool fullyCharged {get;set;}
    float timeCharged;
    bool startingVFX;
    bool endingVFX;
    
    float currentCharge;
    
    bool playerContained;
    
    /// <summary>
    /// Sign of the ejection thrust, taken from the player's spin while the charge drains.
    /// </summary>
    int playerDirection;
    
    /// <summary>
    /// Side of the checkpoint's local x axis where the player was first seen fully inside; 0 means
    /// not yet recorded.
    /// </summary>
    int previousOffsetSign;
    
	public bool canLoseCharge {get;set;} // When false, the charge neither grows nor depletes.
    
    void Start() 
    {
        currentCharge = 0;
        playerDirection = -1; //always eject player backwards
        canLoseCharge = true;
    }

    void OnTriggerStay(Collider otherCollider)
    {
        if (!playerContained && 
            !fullyCharged && 
            otherCollider.gameObject.layer == LayerMask.NameToLayer("Player") &&
            fullyContainsPlayer((SphereCollider)otherCollider))
        {
            float otherPositionOffset = transform.InverseTransformPoint(otherCollider.transform.position).x;
            
            // Locks when the player is within 0.1 of the centre on local x, or is now on the side
            // opposite the recorded one; with a recorded -1, an offset of 0.3 gives sign 1, which
            // equals -1 times -1, so it locks.
            if (Mathf.Abs(otherPositionOffset) < 0.1f || previousOffsetSign == -1f * Mathf.Sign(otherPositionOffset))
            {
                Player player = otherCollider.GetComponent<Player>();
                player.lockedObj = gameObject;
                playerContained = true;

                if (Tutorial.Instance != null && Tutorial.Instance.checkpointTutorial)
                {
                    NGUITools.SetActive(Tutorial.Instance.checkpointLabel.gameObject, true);
                }
            }

            // The side is recorded after the test, so the first frame is never compared with
            // itself.
            if (previousOffsetSign == 0) previousOffsetSign = (int) Mathf.Sign(otherPositionOffset);
        }
    }

    IEnumerator FadeOutAudio(float delay, float duration)
    {
        yield return new WaitForSeconds(delay);
        // The rate comes from the volume at the start, so it reaches zero after about duration
        // seconds. A new charge from empty ends the fade.
        float audioDecreasePerSecond = audio.volume / duration;

        while (audio.volume > 0 && (currentCharge == 0 || !canLoseCharge))
        {
            audio.volume -= audioDecreasePerSecond * Time.deltaTime;
            yield return null;
        }
    }

    void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            playerContained = false;
            previousOffsetSign = 0;
        }
    }
    
    bool fullyContainsPlayer(SphereCollider playerCollider)
    {
        // The checkpoint's own collider must be a SphereCollider, or the cast throws.
        SphereCollider checkpointCollider = (SphereCollider)collider;
        // Collider centres are added to world positions without rotation or scale, and z is
        // dropped so the test is done in the plane.
        Vector3 checkpointCenter = checkpointCollider.center + transform.position;
        checkpointCenter.z = 0;
        float checkpointRadius = checkpointCollider.radius;
        
        Vector3 playerCenter = playerCollider.center + playerCollider.transform.position;
        playerCenter.z = 0;
        
        float playerRadius = playerCollider.radius;
        
        // This is distance + playerRadius <= checkpointRadius with checkpointRadius added to both
        // sides; radii 2 and 0.5 at distance 1 give 3.5 <= 4 (inside), and at distance 1.6 give
        // 4.1 (not inside).
        float dist = Vector3.Distance(checkpointCenter, playerCenter) + checkpointRadius + playerRadius;
        
        return dist <= checkpointRadius * 2;
    }
    
    public void Charge(float spinAmount)
    {
		// only charges while the charge is not locked
		if (canLoseCharge)
		{
			// Effects and audio start only when the charge steps up from empty.
			if (currentCharge == 0 && spinAmount != 0)
			{
                StartCoroutine("StartVFX");

                audio.volume = 1;
                audio.Play();
			}
	
			// Abs lets spin in either direction add charge.
			currentCharge += Mathf.Abs(spinAmount) * spinToChargeFactor;
			updateLights();
			updateGears();
	
			if (currentCharge >= amountChargeRequired)
			{
                // onFullyCharged clears canLoseCharge before its first yield, so later Charge
                // calls add nothing and this starts once per charge.
                StartCoroutine(onFullyCharged());
            }
        }
    }
    
    IEnumerator onFullyCharged()
    {
        if (Tutorial.Instance != null && Tutorial.Instance.checkpointTutorial)
        {
            NGUITools.SetActive(Tutorial.Instance.checkpointLabel.gameObject, false);
            Tutorial.Instance.checkpointTutorial = false;
        }

        Globals.StoreTime();
        // Whole seconds since level load minus tutorial time; 95.7 s with 20 s of tutorial gives
        // 75, which earns the bonus when bonusTime is 75 or more.
        timeCharged = (int)Time.timeSinceLevelLoad - TimeLabel.Instance.tutorialTime;
        
        if (timeCharged <= bonusTime)
        {
            Player.Instance.AwardBonus((int)bonusPoints); 
        }


        foreach (MovingObject movingObject in Object.FindObjectsOfType<MovingObject>())
        {
            movingObject.SaveState();
        }
        
        canLoseCharge = false;
        StartCoroutine("EndVFX");
        
        // Saved before any pan so the return tween goes back to where play was.
        Vector3 originalCameraPosition = Camera.main.transform.position;
        if (panCamera)
        {
            // CameraManager stays off from before the pan until after the return tween.
            Camera.main.GetComponent<CameraManager>().enabled = false;
            yield return new WaitForSeconds(0.25f);
            yield return StartCoroutine(tweenCameraPosition(panCamera.transform.position));
            yield return new WaitForSeconds(0.5f);
        }

        // Without a panCamera this is set at once; with one, it waits until the camera reaches
        // panCamera.
        fullyCharged = true;
        
        if (onFinishedSound)
        {
            StartCoroutine(WaitAndPlaySound(onFinishedSound, onFinishedSoundVolume, onFinishedSoundDelay));
        }
        
        if (panCamera)
        {
            //Let spin effect play out
            yield return new WaitForSeconds(3);

            yield return StartCoroutine(tweenCameraPosition(originalCameraPosition));
            yield return new WaitForSeconds(0.25f);

            Camera.main.GetComponent<CameraManager>().enabled = true;
        }
        
        EjectPlayer();
    }

    IEnumerator WaitAndPlaySound(AudioClip sound, float volume, float delay)
    {
        yield return new WaitForSeconds(delay);
        float previousVolume = 0;
        MusicLevel musicLevel = null;

        if (soundMufflesMusic)
        {
            musicLevel = FindObjectOfType(typeof(MusicLevel)) as MusicLevel;
            previousVolume = musicLevel.musicVolume;
            musicLevel.musicVolume = previousVolume * 0.2f;
        }

        SoundPlayer.Instance.Play(onFinishedSound, volume);
        if (soundMufflesMusic)
        {
            yield return new WaitForSeconds(onFinishedSound.length);
            musicLevel.musicVolume = previousVolume;
        }
    }
    
    IEnumerator tweenCameraPosition(Vector3 targetPosition)
    {
        Vector3 cameraMovement = targetPosition - Camera.main.transform.position;
        // Each frame moves cameraPanSpeed * deltaTime toward the target, and when the remaining
        // distance is no more than one step the camera snaps to it.
        float moveAmount = cameraPanSpeed * Time.deltaTime;
        
        while (moveAmount < cameraMovement.magnitude)
        {
            Camera.main.transform.position += cameraMovement.normalized * moveAmount;
            
            yield return null;
            
            cameraMovement = targetPosition - Camera.main.transform.position;
            moveAmount = cameraPanSpeed * Time.deltaTime;
        }
        
        Camera.main.transform.position = targetPosition;
    }
    
    void Update()
    {
        // Drains only while unlocked and not empty, clamped at 0, so lights and gears move back as
        // spin stops.
        if (canLoseCharge && currentCharge > 0)
        {
            float prevCharge = currentCharge;
            currentCharge -= chargeDepletionRate * Time.deltaTime;
            currentCharge = Mathf.Max(0, currentCharge);
            updateLights();
            updateGears();
			
            // The last sign seen here, while draining, is the direction used when the player is
            // ejected.
            float sign = Mathf.Sign(Player.Instance.AngularVelocity);
            if (sign != 0) playerDirection = (int) sign;

			// charged has decreased to 0
            if (currentCharge == 0 && prevCharge > 0)
			{ 
                StartCoroutine("EndVFX");
            }
        }
    }
    
    void updateLights()
    {
        // Capped at 1, so with charge 30 of 100 and numDiscreteLevels 10, floor(3) turns on lights
        // 0 to 2.
        float ratioFull = Mathf.Min(1, currentCharge / amountChargeRequired);
        int numberOfLightsToActivate = (int)Mathf.Floor(ratioFull * numDiscreteLevels);

        for (int i = 0; i < lights.Length; i++)
        {
            bool on = i < numberOfLightsToActivate;
            // A sound plays only when a light switches on in this call, and only for indices 0, 2
            // and 4.
            if (on && !lights[i].activeSelf)
            {
                AudioClip soundToPlay = null;
                float volume = 1;

                switch (i)
                {
                    case 0:
                        soundToPlay = light1Sound;
                        volume = light1SoundVolume;
                        break;
                    case 2:
                        soundToPlay = light2Sound;
                        volume = light2SoundVolume;
                        break;

                    case 4:         // play state 3 sound of last of all machines fixed in stage
                        soundToPlay = (panCamera == null) ? light3NoFixSound : light3Sound;
                        volume = (panCamera == null) ? light3NoFixSoundVolume : light3SoundVolume;
                        break;
                    default:
                        break;
                }
                if (soundToPlay)
                {
                    SoundPlayer.Instance.Play(soundToPlay, volume);
                }
            }
            
            lights[i].SetActive(on);
        }
    }   
    
    void updateGears()
    {
        // Angles are absolute and proportional to charge, so the gears turn back as the charge
        // drains.
        gear1.transform.eulerAngles = new Vector3(0, 0, currentCharge * gear1RotationFactor);
        gear2.transform.eulerAngles = new Vector3(0, 0, currentCharge * gear2RotationFactor);
    }

    public void EjectPlayer()
    {
        Player player = Player.Instance;
        player.Grin(1);
        SoundPlayer.Instance.Play(releaseSound, releaseSoundVolume);
        // Releases the lock set in OnTriggerStay and binds the player back to its parentGear
        // before setting the reset point and thrusting.
        player.lockedObj = null;
        player.Bind(player.parentGear);
        Player.Instance.SetResetLocation();
        ThrustPlayerOut();
		PickupManager.Instance.OnCheckpointHit();
        // Reset after the thrust, so the next ejection defaults to backwards until Update reads a
        // new spin.
        playerDirection = -1;
    }
    
    public void ThrustPlayerOut()
    {
        Player.Instance.Thrust(playerDirection * ejectSpeed, ejectDeceleration);
    }
    
    IEnumerator StartVFX()
    {
        // The flag stops overlapping runs while an earlier start is still waiting.
        if (startingVFX) yield break;
        startingVFX = true;

        // The start sprite is shown only when neither the mid nor the end sprite is active;
        // otherwise this only waits and then switches to mid.
        if (!vfxEnd.gameObject.activeInHierarchy && !vfxMid.gameObject.activeInHierarchy)
        {
            vfxMid.gameObject.SetActive(false);
            vfxStart.gameObject.SetActive(true);
        }
        
		// Waits one pass through the start frames: a frameDelay of 0.1 with 8 frames gives 0.8 s.
		yield return new WaitForSeconds(vfxStart.frameDelay*vfxStart.sources.Length);

        vfxMid.gameObject.SetActive(true);
        vfxStart.gameObject.SetActive(false);

        startingVFX = false;
    }
    
    IEnumerator EndVFX()
    {
        if (endingVFX) yield break;
        endingVFX = true;

        //Wait for start VFX to finish
        while (startingVFX)
        {
            yield return null;
        }
        
        vfxStart.gameObject.SetActive(false);
        vfxMid.gameObject.SetActive(false);
        vfxEnd.gameObject.SetActive(true);

        // The fade starts 0.5 s later and lasts about 1 s, ending early if a new charge begins.
        StartCoroutine(FadeOutAudio(0.5f, 1));
        yield return new WaitForSeconds(vfxEnd.frameDelay * vfxEnd.sources.Length);
        
        // After one pass of the end frames, all three sprites are off.
        vfxMid.gameObject.SetActive(false);
        vfxEnd.gameObject.SetActive(false);

        endingVFX = false;
    }
}
