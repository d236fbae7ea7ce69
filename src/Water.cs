/*
 * Slows the player while in water. On entry by the Player-tagged collider, it swaps the player's
 * max angular velocity, jump speed and jump deceleration for reduced values computed in Start,
 * caps drift speed and splashes. On exit, it restores the values captured in Start. A static
 * underwater flag shared by every Water instance stops entry from applying twice and gates the
 * movement sound in Update.
 */
using UnityEngine;




public class Water : GameScript
{
	public float height = 100.0f;

	public float moveSlowFactor = 5.0f;
	public float jumpSlowFactor = 5.0f;
	protected float jumpSlowFactorSquared;
	public float minTimeBetweenSplashSounds = 0.5f;
	public AudioClip waterInSound;
	public AudioClip waterOutSound;
	public AudioClip waterMovementSound;

	private float lastSplashSoundTime = 0;
	private float lastTimePlayerMovingFast = 0;

	private float slowedAngularVelocity;
	private float slowedJumpSpeed;
	private float slowedJumpDeceleration;
	private float initialAngularVelocity;
	private float initialJumpSpeed;
	private float initialJumpDeceleration;

	private Player player;
	
	protected static bool underwater = false;
	
	public static bool Underwater {
		get {
			return underwater;
		}
	}
	
	void Start()
	{
		player = (Player)Globals.GetVariable("Player");
		// A new level starts above water, whatever the last one left in the shared flag.
		underwater = false;
		
		// Squaring loses the sign, so a negative factor keeps it by negating the square: -2 gives
		// -4, while 3 gives 9.
		if (jumpSlowFactor < 0.0f)
		{
			jumpSlowFactorSquared = -1.0f * (jumpSlowFactor * jumpSlowFactor);
		}
		else
		{
			jumpSlowFactorSquared = jumpSlowFactor * jumpSlowFactor;
		}
		
		// These are captured once, and exit writes them back over whatever the player held while
		// underwater.
		initialAngularVelocity = player.maxAngularVelocity;
		initialJumpSpeed = player.jumpSpeed;
		initialJumpDeceleration = player.jumpDeceleration;

		// For example, maxAngularVelocity 10 with moveSlowFactor 5 gives 2, and deceleration
		// divides by the squared factor, so a factor of 5 divides it by 25.
		slowedAngularVelocity = player.maxAngularVelocity / moveSlowFactor;
		slowedJumpSpeed = player.jumpSpeed / jumpSlowFactor;
		slowedJumpDeceleration = player.jumpDeceleration / jumpSlowFactorSquared;
	}
	
	void Update()
	{
		if (underwater && player.AngularVelocity >= player.maxAngularVelocity) {
            // lastTimePlayerMovingFast is refreshed on every full-speed frame, so continuous fast
            // movement plays the sound once, and it replays only after at least 1.5 s below full
            // speed.
            if (Time.time - lastTimePlayerMovingFast >= 1.5f) {
				PlaySplashSound(waterMovementSound);
			}
            lastTimePlayerMovingFast = Time.time;
        }
	}

	void OnCollisionEnter(Collision collision) 
	{
		if (collision.collider.CompareTag("Player")) 
		{
			if (!underwater) 
			{
				player.maxAngularVelocity = slowedAngularVelocity;
				player.jumpSpeed = slowedJumpSpeed;
				player.jumpDeceleration = slowedJumpDeceleration;
				
				player.Splash();
				PlaySplashSound(waterInSound);				
				
				// Preserve drift total velocity if above jump speed and not on moving gear
				if (!player.parentGear && !player.targetParent)
				{
					float magnitude = player.DriftVelocity.magnitude;
					// jumpSpeed already holds the slowed value here, so faster drift is clipped to
					// it with its direction kept.
					if (magnitude >= player.jumpSpeed)
					{
						player.DriftVelocity = player.DriftVelocity.normalized * player.jumpSpeed;
					}
				}
				
				underwater = true;
			}
		}
	}
	
	void OnCollisionExit(Collision collision) 
	{
		if (collision.collider.CompareTag("Player") && underwater) 
		{
			player.maxAngularVelocity = initialAngularVelocity;
			player.jumpSpeed = initialJumpSpeed;
			player.jumpDeceleration = initialJumpDeceleration;
			
			player.Splash();
			underwater = false;
			
			PlaySplashSound(waterOutSound);
		}
	}
	
	void PlaySplashSound (AudioClip sound) 
	{
        // One throttle covers all three clips: a clip requested within minTimeBetweenSplashSounds
        // of the last one played is dropped rather than queued.
        if (Time.time - lastSplashSoundTime >= minTimeBetweenSplashSounds) 
		{
            SoundPlayer.Instance.Play(sound);
            lastSplashSoundTime = Time.time;
        }
	}
}
