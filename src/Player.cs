/*
 * Drives a gear-shaped player that spins while meshed with a parent gear, jumps off into free
 * drift, and is pulled toward a target gear until a collision meshes it again. FixedUpdate routes
 * each physics step to ParentedUpdate or UnparentedUpdate depending on whether parentGear is set.
 * Jump clears parentGear and launches the drift, and OnCollisionEnter calls Bind to mesh with the
 * struck gear; if no cog and slot line up, it deals damage and bounces the player back. Health and
 * shield live in fields, while lives, extra lives and stored shields live in EncryptedPlayerPrefs.
 * Die pauses play and, if lives remain, calls Reset, which returns the player to the saved reset
 * position and parent and resets the scene's moving objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Player : GameScript, Resettable {
    /// <summary>
    /// Finds the first Player in the scene lazily and caches it. Awake does not set _instance, so
    /// the lookup happens on first access, and Instance stays null if no Player exists.
    /// </summary>
    public static Player Instance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(Player)) as Player;
            return _instance;
        }
    }

    /// <summary>
    /// Selects a texture in setFace, where each value has a plain and an armored variant chosen by
    /// shielded. The death face has no entry here; Die sets it directly.
    /// </summary>
    public enum FaceType {
        NEUTRAL,
        JUMP,
        DAMAGED,
        VICTORY
    }

    private static Player _instance;
    
    /// <summary>
    /// Start writes initialNumLives to stored lives only when the stored count is zero or below.
    /// initialHealth caps RestoreHealth and is restored by Reset.
    /// </summary>
    public int initialNumLives;
    public int initialHealth;
    /// <summary>
    /// The AngularVelocity setter clamps to this value. BoostSpeed raises it for a while, and
    /// baseMaxSpeed keeps the value captured in Start. Thrust, applyFriction and Die write the
    /// angularVelocity field directly, so those writes are not clamped.
    /// </summary>
    public float maxAngularVelocity;
    /// <summary>
    /// The DriftVelocity setter caps its magnitude to this value, which also caps the jump launch
    /// in Jump. The bind-failure bounce in OnCollisionEnter writes _driftVelocity directly and is
    /// not capped.
    /// </summary>
    public float maxDriftVelocity;
    public float jumpSpeed;
    /// <summary>
    /// Drift speed lost per second while no target gear is chosen. ChooseTargetParent runs once the
    /// speed would reach zero.
    /// </summary>
    public float jumpDeceleration;
    public float magneticAcceleration;

    public float magneticRadius;

    /// <summary>
    /// Bind succeeds only when the closest usable cog-to-slot distance is below this value.
    /// </summary>
    public float cogBindThreshold;
    /// <summary>
    /// OnCollisionEnter uses this value both as the lowest spin speed of a bind-failure bounce and
    /// as that bounce's deceleration.
    /// </summary>
    public float minBindFailureBounceBack;
    public float bindFailureBouncebackDeceleration;

    public ParticleSystem turboVfx;
    public ParticleSystem damageVfx;
    public ParticleSystem splashVfx;
    public GameObject jumpVfx;
    /// <summary>
    /// Splash plays at most once per this many seconds. Because lastSplashTime starts at 0, a
    /// splash with the default of 1 is ignored until Time.time reaches 1.
    /// </summary>
    public float minTimeBetweenSplashes = 1;
    private float lastSplashTime = 0;

    /// <summary>
    /// damageTutorial saves these values before enlarging the health sprite, then tweens the sprite
    /// back to them.
    /// </summary>
    private Vector3 originalHealthPosition;
    private Vector3 originalHealthScale;

    public Texture neutralFace;
    public Texture jumpFace;
    public Texture damagedFace;
    public Texture deathFace;
    public Texture victoryFace;
    public Texture armorNeutralFace;
    public Texture armorDamageFace;
    public Texture armorJumpFace;
    public Texture armorVictoryFace;
    /// <summary>
    /// BreakArmor plays these textures in order, holding each one for 0.225 s.
    /// </summary>
    public Texture[] armorDeathFaces;

    public AudioClip damagedSound;
    public AudioClip jumpSound;
    public AudioClip magnetizeSound;
    public AudioClip landSound;
    public AudioClip deathSound;
    public AudioClip bindFailSound;

    /// <summary>
    /// ShowFloatingText clones this prefab at the player position plus floatingTextOffset.
    /// </summary>
    public FloatingText floatingText;
    public Vector3 floatingTextOffset;

    public Color damagedTintColor;

    /// <summary>
    /// panTutorial turns this off for the length of the camera pan, and Jump does nothing while it
    /// is off.
    /// </summary>
    public bool jumpEnabled {get; set;}
    public bool moreLives;
    
    /// <summary>
    /// TakeDamage counts damage only when timeLastDamaged + damageGracePeriod &lt; Time.time. With
    /// a grace period of 1 and a hit at t = 5, the next counted hit must come after t = 6. Because
    /// the field starts at 0, hits before t = 1 change only the face.
    /// </summary>
    private float timeLastDamaged;
    public float damageGracePeriod = 1;
    
    protected int numCogs;

    protected bool isAlive;

    protected float angularVelocity;
    public bool Alive
    {
        get { return isAlive;}
        set { isAlive = value;}
    }

    public float AngularVelocity
    {
        get { return angularVelocity; }
        // Clamps symmetrically. With a maximum of 200, setting 350 stores 200 and setting -350
        // stores -200.
        set { angularVelocity = Mathf.Clamp(value, -maxAngularVelocity, maxAngularVelocity); }
    }

    /// <summary>
    /// Non-null means the player is meshed with a gear. FixedUpdate, Rotate, Jump and Thrust all
    /// branch on it.
    /// </summary>
    [HideInInspector]
    public Gear parentGear;
    /// <summary>
    /// The gear the player is pulled toward while unparented. Null means the player is still
    /// decelerating from a jump and no target has been chosen yet.
    /// </summary>
    public Gear targetParent { get; set; }
    /// <summary>
    /// While set, the player spins in place and charges a Checkpoint or FinishLine. Jump and
    /// OnCollisionEnter ignore input and collisions during this time.
    /// </summary>
    public GameObject lockedObj { get; set; }

    public Vector3 DriftVelocity
    {
        get { return _driftVelocity; }
        set {
            // Keeps the direction and caps the length. With a maximum of 10, assigning (12, 16,
            // 0), which has length 20, stores (6, 8, 0). A zero vector stays zero.
            float speed = Mathf.Min( value.magnitude, maxDriftVelocity );
            _driftVelocity = value.normalized * speed;
        }
    }

    /// <summary>
    /// Reset returns the player to these values. Start fills them from the initial transform, the
    /// first successful Bind fills them if resetParent is still null, and SetResetLocation
    /// overwrites them.
    /// </summary>
    public Vector3 resetPosition { get; set; }
    public Quaternion resetRotation { get; set;}
    public Gear resetParent { get; set; }

    /// <summary>
    /// The gear left by the last jump or bind. It serves as the fallback target in
    /// ChooseTargetParent and as the gear OnCollisionEnter skips right after a jump.
    /// </summary>
    protected Gear previousParent;
    
    protected Vector3 _driftVelocity;
    
    /// <summary>
    /// Thrust sets this value, and ParentedUpdate feeds it to applyFriction while bouncingBack is
    /// true.
    /// </summary>
    protected float bounceBackDeceleration;
    public bool bouncingBack { get; set;}

    protected Gear myGear;
    protected int health;
    protected float baseMaxSpeed;

    private Transform _transform;
    private InputManager inputManager;
    /// <summary>
    /// ActivateShield sets shielded and gives the shield 3 points, which absorb damage in
    /// TakeDamage in place of health.
    /// </summary>
    private bool shielded = false;
    private int shieldHealth;
    /// <summary>
    /// True while the BreakArmor flipbook plays. setFace ignores all requests during that time so
    /// the animation is not overwritten.
    /// </summary>
    private bool breakingArmor;
    /// <summary>
    /// OnCollisionEnter ignores any contact that arrives within 0.005 s of the last successful
    /// bind.
    /// </summary>
    private float lastBindTime;
    /// <summary>
    /// Set when the player is hit while unparented. It lets OnCollisionEnter mesh the player back
    /// onto previousParent before a target gear is chosen.
    /// </summary>
    private bool tookDamageWhileJumping;

    public int bonusPoints { get; set; }
    
    /// <summary>
    /// Publishes the player and a zero Watts value through Globals. It also puts the main camera at
    /// depth 1 and removes the UICamera component from it.
    /// </summary>
    void Awake(){
        jumpEnabled = true;
        bonusPoints = 0;
        Globals.SetVariable("Player", this);
        Globals.SetVariable("Watts", 0);

        Camera.main.depth = 1;
        UICamera uiCamera = Camera.main.GetComponent<UICamera>();
        Destroy(uiCamera);
    }
    
    /// <summary>
    /// Caches components and captures the starting transform as the reset location before any Bind
    /// can run. If the player begins under a Gear in the hierarchy, that gear becomes resetParent.
    /// </summary>
    void Start(){
        _transform = transform;
        myGear = GetComponent<Gear>();
        myGear.angularVelocity = 0;

        numCogs = myGear.numCogs;
        angularVelocity = 0;

        isAlive = true;

        renderer.material.color = Color.white;
        setFace(FaceType.NEUTRAL);

        baseMaxSpeed = maxAngularVelocity;

        resetPosition = _transform.position;
        resetRotation = _transform.rotation;
        if (_transform.parent != null) {
            resetParent = _transform.parent.GetComponent<Gear>();
        }

        // Refills stored lives only when none are left, so a level started after running out
        // begins with initialNumLives.
        if (EncryptedPlayerPrefs.GetInt("numLives") <= 0) {
            EncryptedPlayerPrefs.SetInt("numLives", initialNumLives);
        }
        health = initialHealth;
        updateHealthIndicator();
        HealthIndicator.Instance.SetNumShields(EncryptedPlayerPrefs.GetInt("numShields"));

        // In the damage tutorial, the health sprite and lives label stay hidden until
        // damageTutorial reveals them on the first hit.
        if (Tutorial.Instance != null && Tutorial.Instance.damageTutorial) {
            NGUITools.SetActive(HealthIndicator.Instance.healthIndicatorSprite.gameObject, false);
            NGUITools.SetActive(HealthIndicator.Instance.numLivesLabel.gameObject, false);
        }

        //at the beginning of the level, move the camera so it's centered on the player
        Vector3 cameraPos = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
        Camera.main.transform.position = cameraPos;

        //keep following the player with the camera
        Camera.main.GetComponent<CameraManager>().persistentEvents["Player"] = new TrackObjectCameraEvent { Target = gameObject, moveSpeed = 5 };

        //save the state of all moving objects so that they reset properly when a checkpoint is hit
        MovingObject[] movingObjects = GameObject.FindObjectsOfType<MovingObject>();
        foreach (MovingObject o in movingObjects) {
            o.SaveState();
        }

        inputManager = GameObject.FindGameObjectWithTag("Input Manager").GetComponent<InputManager>();
    }

    /// <summary>
    /// Wakes the rigidbody every step because all motion below is done through the transform. A
    /// dead player is not moved at all.
    /// </summary>
    void FixedUpdate(){
        rigidbody.WakeUp();

        if (isAlive) {
            if (parentGear) {
                ParentedUpdate();
            } else {
                UnparentedUpdate();
            }
        }
    }

    /// <summary>
    /// When locked, the player spins in place at half the step's rotation but charges the locked
    /// object with the full amount. Rotate is not called in this branch, so the object is charged
    /// only once per step.
    /// </summary>
    void ParentedUpdate() {
        if (lockedObj) {
            float rotationAmount = angularVelocity * Time.fixedDeltaTime;
            transform.Rotate(Vector3.back, rotationAmount * 0.5f, Space.World);

            // Removes 95% of the controller's spin per second, scaled by the step. At a step of
            // 0.02 s, each step keeps 1 - 0.019 = 0.981 of the speed.
            Controller.Instance.AngularVelocity -= Controller.Instance.AngularVelocity * 0.95f * Time.deltaTime;

            if (lockedObj.GetComponent<Checkpoint>() != null) {
                lockedObj.GetComponent<Checkpoint>().Charge(rotationAmount);
            } else if (lockedObj.GetComponent<FinishLine>() != null) {
                lockedObj.GetComponent<FinishLine>().Charge(rotationAmount);
            }
        } else {
            // A thrust or bounce coasts down under friction. applyFriction clamps exactly to 0, so
            // Approximately catches the stop, and input is handed back only then. The face resets
            // unless the player is grinning.
            if (bouncingBack) {
                applyFriction(bounceBackDeceleration);
                if (Mathf.Approximately(angularVelocity, 0)) {
                    if (renderer.sharedMaterial.mainTexture != jumpFace) {
                        setFace(FaceType.NEUTRAL);
                    }
                    bouncingBack = false;
                    inputManager.enabled = true;
                    Controller.Instance.enabled = true;
                }
            }

            // Rotation runs after friction, so each step uses the already decayed speed.
            float rotationAmount = angularVelocity * Time.fixedDeltaTime;
            Rotate(rotationAmount);
        }

    }

    /// <summary>
    /// Spins in place and moves in two phases. With no target, the player drifts in a straight line
    /// and slows until ChooseTargetParent picks a gear. After that, it accelerates toward that gear
    /// each step until OnCollisionEnter meshes it.
    /// </summary>
    void UnparentedUpdate() {
        //rotate around the target parent after the initial jump
        float rotationAmount = angularVelocity * Time.fixedDeltaTime;
        Rotate( rotationAmount );

        if (targetParent) {
            //if the player is somehow overlapping with the target parent, reset their position just outside the target parent
            if (Vector3.Distance( targetParent.transform.position, _transform.position ) < targetParent.innerRadius) {
                _transform.position = targetParent.transform.position +
                    (_transform.position - targetParent.transform.position).normalized * (targetParent.outerRadius + (collider as SphereCollider).radius);
            }

            // Goes through the property, so the pull is capped at maxDriftVelocity. The old drift
            // direction carries over, which makes the path curve toward the gear.
            DriftVelocity += (targetParent.transform.position - transform.position).normalized * magneticAcceleration * Time.fixedDeltaTime;
            transform.Translate( DriftVelocity * Time.fixedDeltaTime, Space.World );
        } else {
            transform.Translate(DriftVelocity * Time.fixedDeltaTime, Space.World);

            float driftMag = DriftVelocity.magnitude;
            // For example, a speed of 8 with jumpDeceleration 20 and a step of 0.02 gives 7.6. A
            // result of 0 or below stops the drift and chooses a target.
            float newDriftSpeed = driftMag - jumpDeceleration * Time.fixedDeltaTime;
            if (newDriftSpeed > 0) {
                DriftVelocity = DriftVelocity.normalized * newDriftSpeed;
            } else {
                ChooseTargetParent();
                DriftVelocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Shows the jump face for the given time. Afterwards it restores the neutral face only if the
    /// jump face is still showing, so a damaged or victory face set in between is kept.
    /// </summary>
    public void Grin(float duration) {
        StartCoroutine(DoGrin(duration));
    }

    private IEnumerator DoGrin(float duration) {
        setFace( FaceType.JUMP );
        yield return new WaitForSeconds( duration );
        if (renderer.sharedMaterial.mainTexture == jumpFace) {
            setFace( FaceType.NEUTRAL );
        }

    }

    /// <summary>
    /// Spins the player about its own center. When meshed, it also orbits the parent by the cog
    /// ratio: with 8 cogs on the player and 24 on the parent, a 30° spin moves the player 10°
    /// around the parent.
    /// </summary>
    public void Rotate(float rotationAmount) {
        transform.Rotate(Vector3.back, rotationAmount, Space.World);

        if (parentGear && !lockedObj) {
            //calculate how much to rotate around the parent based on the number of cogs this object has
            float parentRotationAmount = rotationAmount * myGear.numCogs / parentGear.numCogs;
            transform.RotateAround(parentGear.transform.position, Vector3.back, parentRotationAmount);
        } else if (lockedObj) {
            if (lockedObj.GetComponent<Checkpoint>() != null) {
                lockedObj.GetComponent<Checkpoint>().Charge(rotationAmount);
            } else if (lockedObj.GetComponent<FinishLine>() != null) {
                lockedObj.GetComponent<FinishLine>().Charge(rotationAmount);
            }
        }
    }

    /// <summary>
    /// Picks the gear whose rim is nearest, measured as center distance minus outerRadius, so the
    /// value can be negative for a point inside the rim. Mask 256 is bit 8, the same layer
    /// OnCollisionEnter treats as gears. Each collider found must carry a Gear.
    /// </summary>
    void ChooseTargetParent() {
        Collider[] gearColliders = Physics.OverlapSphere( transform.position, magneticRadius, 256 );

        float minDistance = float.MaxValue;
        foreach (Collider gearCollider in gearColliders) {
            Gear gear = gearCollider.GetComponent<Gear>();
            float distance = (gearCollider.transform.position - transform.position).magnitude - gear.outerRadius;
            if (distance < minDistance) {
                minDistance = distance;
                targetParent = gear;
            }
        }

        //If no gear is within range, just return to the previous parent
        if ( !targetParent ) {
            targetParent = previousParent;
        }
    }

    public void Splash() { 
        if (Time.time - lastSplashTime >= minTimeBetweenSplashes) {
            splashVfx.Play();
            lastSplashTime = Time.time;
        }
    }

    /// <summary>
    /// Works only when the player is alive, jumping is enabled, it is meshed and it is not locked.
    /// The launch points radially outward from the parent's center at jumpSpeed. Clearing
    /// parentGear makes the next FixedUpdate switch to UnparentedUpdate.
    /// </summary>
    public void Jump(){
        if (!isAlive) {
            return;
        }

        if ( jumpEnabled ) {
            if (!parentGear) {
                return;
            }

            if (!lockedObj) {
                SoundPlayer.Instance.Play(jumpSound);
                jumpVfx.gameObject.SetActive(true);

                Vector3 parentToPlayer = transform.position - parentGear.transform.position;

                DriftVelocity = parentToPlayer.normalized * jumpSpeed;
                previousParent = parentGear;

                transform.parent = null;
                parentGear = null;
                targetParent = null;

                setFace(FaceType.JUMP);

                // A first jump completes the jump tutorial step. With a panCamera set, panTutorial
                // starts the level timer at the end of the pan; without one, the timer starts now.
                if (Controller.Instance.tutorialEnabled && Tutorial.Instance.jump) {
                    Tutorial.Instance.jump = false;
                    NGUITools.SetActive(Tutorial.Instance.tutorialSprite.gameObject, false);
                    Tutorial.Instance.index = 0;
                    Tutorial.Instance.OnTutorialSuccess();
                    NGUITools.SetActive(Tutorial.Instance.popupBackground.gameObject,false);
                    if (Tutorial.Instance.panCamera) {
                        StartCoroutine(panTutorial());
                        
                    } else {
                        TimeLabel.Instance.tutorialTime = (int)Time.timeSinceLevelLoad;
                        NGUITools.SetActive(TimeLabel.Instance.timeLabel.gameObject, true);
                    }
                }
            }
        }
    }

    public void AwardBonus(int numPoints) {
        bonusPoints += numPoints;
        ShowFloatingText("+" + numPoints);
    }

    /// <summary>
    /// Clamps to the range 0 to initialHealth: 2 + 5 with an initialHealth of 3 gives 3. Going down
    /// to 0 through this method does not call Die.
    /// </summary>
    public void RestoreHealth(int value) {
        health = Mathf.Clamp(health + value, 0, initialHealth);
        updateHealthIndicator();
    }

    public bool AtFullHealth() {
        return health == initialHealth;
    }

    /// <summary>
    /// Die spends extra lives before regular lives.
    /// </summary>
    public void GainLife() {
        EncryptedPlayerPrefs.SetInt("numExtraLives", EncryptedPlayerPrefs.GetInt("numExtraLives") + 1);
        updateHealthIndicator();
    }

    public void OnVictory() {
        setFace(FaceType.VICTORY);
    }

    /// <summary>
    /// Tries two pairings, the player's cogs into the parent's slots and the player's slots into
    /// the parent's cogs, and keeps the closer one, with ties going to the first. If neither
    /// pairing finds a free spot, both distances stay at float.MaxValue and the threshold test
    /// fails. On success, the player is placed along the parent's chosen bind direction and turned
    /// so its own bind point faces the parent's center.
    /// </summary>
    public bool Bind(Gear newParent) {
        float minDistance = float.MaxValue;

        float bestPlayerBindPoint1 = 0.0f;
        float bestParentBindPoint1 = 0.0f;
        float distance1 = 0;
        GetBestCogSlotPair( newParent, myGear.cogs, newParent.slots, out bestPlayerBindPoint1, out bestParentBindPoint1, out distance1 );
        minDistance = distance1;

        float bestPlayerBindPoint2 = 0.0f;
        float bestParentBindPoint2 = 0.0f;
        float distance2 = 0;
        GetBestCogSlotPair( newParent, myGear.slots, newParent.cogs, out bestPlayerBindPoint2, out bestParentBindPoint2, out distance2 );
        
        float bestPlayerBindPoint;
        float bestParentBindPoint;
        if (distance2 < minDistance) {
            minDistance = distance2;
            bestPlayerBindPoint = bestPlayerBindPoint2;
            bestParentBindPoint = bestParentBindPoint2;
        } else {
            bestPlayerBindPoint = bestPlayerBindPoint1;
            bestParentBindPoint = bestParentBindPoint1;
        }

        if (minDistance < cogBindThreshold) {
            // Bind points are angles in degrees, measured from the gear's local x axis in the xy
            // plane. Rotating by the gear's rotation turns them into world directions.
            Vector3 parentBindPointWorldDirection = newParent.transform.rotation 
                * new Vector3( Mathf.Cos( bestParentBindPoint*Mathf.Deg2Rad ), Mathf.Sin( bestParentBindPoint*Mathf.Deg2Rad ) );

            // The distance used here is the parent's innerRadius plus the player's outerRadius.
            // GetBestCogSlotPair checked free space using both gears' mid radii instead.
            Vector3 target = newParent.transform.position + parentBindPointWorldDirection.normalized * (newParent.innerRadius + myGear.outerRadius);
            transform.position = target;

            Vector3 playerBindPointDirection = new Vector3( Mathf.Cos( bestPlayerBindPoint*Mathf.Deg2Rad ), Mathf.Sin( bestPlayerBindPoint*Mathf.Deg2Rad ) );

            Vector3 playerVectorToParent = newParent.transform.position - transform.position;
            // Acos gives an unsigned angle from 0 to 180°, and the z sign of the cross product
            // gives its direction. For example, a bind point at 90° gives the direction (0, 1);
            // with the parent straight below, the dot product is -1, so the angle is 180°.
            float angle = Mathf.Acos( Vector3.Dot(playerBindPointDirection.normalized, playerVectorToParent.normalized) )*Mathf.Rad2Deg;
            
            Vector3 crossProduct = Vector3.Cross(playerBindPointDirection, playerVectorToParent);
            if (crossProduct.z < 0) {
                angle *= -1;
            }

            if (!float.IsNaN(angle)) {
                // Sets the rotation absolutely rather than adding to it. The bind-point direction
                // above was taken in the unrotated frame, so this angle alone turns that point
                // toward the parent. The NaN check skips the turn when rounding pushes the dot
                // product outside [-1, 1].
                transform.rotation = Quaternion.AngleAxis( angle, transform.forward );
            }

            transform.parent = newParent.transform;
            parentGear = newParent;

            // If Start found no parent gear, the first successful bind becomes the reset location.
            if (resetParent == null) {
                resetParent = newParent;
                resetPosition = _transform.position;
                resetRotation = _transform.rotation;
            }

            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Checks every pair of player and parent bind points, placing each point on its gear's mid
    /// radius (the average of inner and outer radius). A pair counts only if CanMoveTo finds room
    /// at the position the player would take. That test runs only when a pair beats the current
    /// best, which saves overlap queries. Bind ignores the return value and reads distance instead,
    /// which stays float.MaxValue when no pair qualifies.
    /// </summary>
    private bool GetBestCogSlotPair( Gear parent, List<float> playerBindPoints, List<float> parentBindPoints, out float bestPlayerBindPoint, out float bestParentBindPoint, out float distance )
    {
        distance = float.MaxValue;
        bestPlayerBindPoint = 0.0f;
        bestParentBindPoint = 0.0f;
        Vector3 playerPosition = transform.position;
        Quaternion playerRotation = transform.rotation;
        float myRadius = (myGear.outerRadius + myGear.innerRadius) / 2;
        Vector3 parentPosition = parent.transform.position;
        Quaternion parentRotation = parent.transform.rotation;
        float parentRadius = (parent.outerRadius + parent.innerRadius) / 2;
        foreach ( float playerBindPoint in playerBindPoints ) {
            Vector3 playerBindPointWorldPosition = playerPosition + playerRotation * new Vector3( Mathf.Cos( playerBindPoint*Mathf.Deg2Rad ), Mathf.Sin( playerBindPoint*Mathf.Deg2Rad ) ) * myRadius;
            foreach ( float parentBindPoint in parentBindPoints ) {
                Vector3 parentBindPointWorldPosition = parentPosition + parentRotation * new Vector3( Mathf.Cos( parentBindPoint*Mathf.Deg2Rad ), Mathf.Sin( parentBindPoint*Mathf.Deg2Rad ) ) * parentRadius;
                float newDistance = Vector3.Distance( playerBindPointWorldPosition, parentBindPointWorldPosition );
                if ( newDistance < distance ) {
                    Vector3 parentBindPointWorldDirection = parentRotation* new Vector3( Mathf.Cos( parentBindPoint*Mathf.Deg2Rad ), Mathf.Sin( parentBindPoint*Mathf.Deg2Rad ) );
                    Vector3 playerPositionIfBound = parentPosition + parentBindPointWorldDirection.normalized * (parentRadius + myRadius);
                    if (CanMoveTo (playerPositionIfBound, parent)) {
                        distance = newDistance;
                        bestPlayerBindPoint = playerBindPoint;
                        bestParentBindPoint = parentBindPoint;
                    }
                }
            }
        }

        return distance < float.MaxValue;
    }

    /// <summary>
    /// Probes the gear layer at the candidate position with the player's outer radius. It returns
    /// true only when the sole collider found is the gear being meshed with.
    /// </summary>
    bool CanMoveTo(Vector3 position, Gear exception) {
        Collider[] colliders = Physics.OverlapSphere(position, myGear.outerRadius, 256);
        if (colliders.Length > 1 || colliders[0] != exception.collider) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only contacts with layer 8 gears are handled. A failed bind costs 1 health and bounces the
    /// player away.
    /// </summary>
    void OnCollisionEnter( Collision collision ) {
        if (Time.time - lastBindTime < 0.005f) {
            return;
        }

        if (lockedObj) {
            return;
        }

        Collider other = collision.collider;
        if (other.gameObject.layer == 8) {
            Gear newParent = other.GetComponent<Gear>();

            // Skips the gear the player is already on. Right after a jump, it also skips the gear
            // just left until a target is chosen or the player is hit in the air, so the player
            // does not stick straight back onto it.
            if (parentGear == newParent || (newParent == previousParent && !parentGear && !targetParent && !tookDamageWhileJumping)) {
                return;
            }

            // Captured before Bind changes parentGear, so previousParent becomes the gear just
            // left, or null when the player arrives from a jump.
            Gear lastParent = parentGear;
            bool bound = Bind( newParent );
            if (bound) {
                previousParent = lastParent;
                tookDamageWhileJumping = false;
                lastBindTime = Time.time;
                if (!bouncingBack) {
                    // The land sound plays only for arrivals from the air, and only after the
                    // first second of Time.time.
                    if (previousParent == null && Time.time > 1) {
                        SoundPlayer.Instance.Play(landSound);
                    }
                    setFace(FaceType.NEUTRAL);
                }
            } else if (!bound) {
                TakeDamage( 1 );
                SoundPlayer.Instance.Play(bindFailSound);
                //bounce back and reset target parent
                if (parentGear == null) {
                    targetParent = null;
                    _driftVelocity *= -1;
                    _driftVelocity = _driftVelocity.normalized * jumpSpeed;
                } else {
                    BounceBackFrom( collision.contacts[0].point, Mathf.Max( Mathf.Abs(angularVelocity), minBindFailureBounceBack), minBindFailureBounceBack );
                }
            }
        }
    }

    /// <summary>
    /// Moves the spin toward zero without crossing it. At a friction of 100 and a step of 0.02, -50
    /// becomes -48, while -1 becomes min(0, 1) = 0.
    /// </summary>
    private void applyFriction(float frictionAmount) {
        if (angularVelocity < 0) {
            angularVelocity = Mathf.Min(0, angularVelocity + frictionAmount * Time.fixedDeltaTime);
        } else {
            angularVelocity = Mathf.Max(0, angularVelocity - frictionAmount * Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// Has an effect only while meshed. It disables input and the Controller, and ParentedUpdate
    /// turns them back on once friction brings the spin to zero. The speed is written to the field
    /// directly, so it is not clamped.
    /// </summary>
    public void Thrust(float angularVelocity, float deceleration) {
        if (parentGear) {
            this.angularVelocity = angularVelocity;
            bounceBackDeceleration = deceleration;

            inputManager.enabled = false;
            Controller.Instance.enabled = false;

            bouncingBack = true;
        }
    }

    public void BounceBack(float angularVelocity, float deceleration) {
        if (parentGear) {
            if (isAlive) {
                setFace(FaceType.DAMAGED);
            }

            Thrust(angularVelocity, deceleration);
        }
    }

    /// <summary>
    /// hitPos works out to axis + (position - playerPos): the player-to-parent axis plus the offset
    /// from the player to the contact point. dot and det form atan2 of the 2D angle between those
    /// two vectors, and its sign picks the spin direction. Mathf.Sign returns 1 for 0, so a contact
    /// lying exactly on the axis gives a positive spin.
    /// </summary>
    public void BounceBackFrom(Vector3 position, float angularVelocity, float deceleration) {
        Vector3 playerPos = transform.position;
        Vector3 parentCentre = parentGear.transform.position;
        
        Vector3 axis = parentCentre - playerPos;
        Vector3 hitPos = parentCentre - (playerPos * 2 - position);

        float dot = axis.x * hitPos.x + axis.y * hitPos.y;
        float det = axis.y * hitPos.x - axis.x * hitPos.y;

        //Decide direction of bounce back by computing the sign of the angle between 
        //the vector formed by the collision point to the player and the vector formed
        //by the player to the opposite side. 
        float bounceDirection = Mathf.Sign(Mathf.Atan2(det, dot));

        BounceBack(bounceDirection * angularVelocity, deceleration);
    }

    /// <summary>
    /// Resets the face after one scaled second without checking which face is showing.
    /// </summary>
    IEnumerator waitAndResetFace() {
        yield return new WaitForSeconds(1.0f);
        setFace(FaceType.NEUTRAL);
    }

    /// <summary>
    /// The damaged face and its reset happen on every call, but damage counts only outside the
    /// grace period. While shielded, damage comes off shieldHealth only, and damage beyond the
    /// shield's remainder does not reach health. For example, three counted hits of 1 empty a
    /// 3-point shield and break the armor while health stays unchanged.
    /// </summary>
    public void TakeDamage(int damageAmount){
        if (!isAlive) {
            return;
        }

        if (!parentGear) {
            tookDamageWhileJumping = true;
        }

        setFace(FaceType.DAMAGED);
        StartCoroutine( waitAndResetFace() );

        //players get a short period of immortality after taking damage
        if (timeLastDamaged + damageGracePeriod < Time.time) {
            // The first counted hit in the damage tutorial goes to damageTutorial, which clears
            // the flag, so later hits take the normal path.
            if (Tutorial.Instance != null && Tutorial.Instance.damageTutorial) {
                StartCoroutine(damageTutorial(damageAmount));
            } else {
                if (shielded) {
                    shieldHealth -= damageAmount;
                    if (shieldHealth <= 0) {
                        shielded = false;
                        StartCoroutine(BreakArmor());
                    }
                } else {
                    health -= damageAmount;
                }
                updateHealthIndicator();

                if (health <= 0) {
                    StartCoroutine(Die());
                } else {
                    audio.PlayOneShot(damagedSound);
                    damageVfx.Play();

                    StartCoroutine(DoColorAnimation());
                }

                timeLastDamaged = Time.time;
            }
        }
    }

    /// <summary>
    /// Keeps the tint for as long as damageVfx lasts.
    /// </summary>
    private IEnumerator DoColorAnimation() {
        renderer.material.color = damagedTintColor;
        //restore the color after the particle duration
        yield return new WaitForSeconds(damageVfx.duration);
        renderer.material.color = Color.white;
    }

    /// <summary>
    /// The isAlive guard makes any call after the first exit at once. One extra life is spent if
    /// any remain; otherwise a regular life is spent. Play pauses with timeScale 0 for 3 seconds of
    /// real time, since scaled waits would not advance. Then Reset runs if lives remain, or the
    /// want-more-lives screen opens and play stays paused.
    /// </summary>
    public IEnumerator Die() {
        if (!isAlive) {
            yield break;
        }

        shielded = false;

        SoundPlayer.Instance.Play(deathSound, 0.5f);

        int numExtraLives = EncryptedPlayerPrefs.GetInt("numExtraLives");
        if (numExtraLives > 0) {
            EncryptedPlayerPrefs.SetInt("numExtraLives", numExtraLives - 1);
        } else {
            EncryptedPlayerPrefs.SetInt("numLives", EncryptedPlayerPrefs.GetInt("numLives") - 1);
        }
        updateHealthIndicator();

        turboVfx.enableEmission = false;
        
        // Set directly because FaceType has no death entry.
        renderer.sharedMaterial.mainTexture = deathFace;
        angularVelocity = 0;
        inputManager.enabled = false;
        Controller.Instance.enabled = false;
        isAlive = false;
        
        Time.timeScale = 0;
        float pauseEndTime = Time.realtimeSinceStartup + 3f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return null;
        }

        if (EncryptedPlayerPrefs.GetInt("numLives") > 0) {
            Reset();
        } else {
            AudioListener.volume = 0.4f;
            NGUITools.SetActive(WantMoreLivesScreen.Instance.gameObject, true);
            if (ManualCutsceneTrigger.Instance != null) {
                ManualCutsceneTrigger.Instance.enabled = false;
            }
            
            Time.timeScale = 0;

            moreLives = true;
        }
    }

    /// <summary>
    /// Acts only when no lives remain: it notifies Globals, shows the game over panel and pauses.
    /// </summary>
    public void GameOver() {        
        if (EncryptedPlayerPrefs.GetInt("numLives") <= 0) {
            Globals.OnGameOver();

            NGUITools.SetActive(GameOverScreen.Instance.gameOverPanel.gameObject, true);
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// While breakingArmor is true, setFace requests are dropped, so the flipbook runs to the end.
    /// </summary>
    public IEnumerator BreakArmor() {
        SoundPlayer.Instance.Play(deathSound, 0.5f);
        breakingArmor = true;
        foreach(Texture face in armorDeathFaces) {
            renderer.material.mainTexture = face;
            yield return new WaitForSeconds(0.225f);
        }
        breakingArmor = false;
    }

    /// <summary>
    /// Stopping and starting the coroutine by name lets a new boost cancel the previous timer, so
    /// the last boost's duration wins. The current angularVelocity is not clamped again when the
    /// maximum changes.
    /// </summary>
    public void BoostSpeed(float newMaxSpeed, float duration) {
        StopCoroutine("returnToNominalSpeed");
        maxAngularVelocity = newMaxSpeed;

        turboVfx.enableEmission = true;
        turboVfx.Play();

        StartCoroutine("returnToNominalSpeed", duration);
    }

    public IEnumerator returnToNominalSpeed(float delay) {
        yield return new WaitForSeconds(delay);

        maxAngularVelocity = baseMaxSpeed;
        turboVfx.enableEmission = false;
    }


    /// <summary>
    /// Restores time, pickups and input, then returns the player to the saved parent, position and
    /// rotation. It also resets explosions, explosion sounds, moving objects and moving gears, and
    /// snaps the camera to the player. The shield and airborne targeting are cleared, and health
    /// returns to initialHealth.
    /// </summary>
    public void Reset() {
        Time.timeScale = 1;
        PickupManager.Instance.ResetPickups();

        inputManager.enabled = true;
        Controller.Instance.enabled = true;

        transform.parent = null;
        shielded = false;

        //reset parentGear and target parent
        parentGear = resetParent;
        if (resetParent != null) {
            transform.parent = resetParent.transform;
        }

        Globals.ResetTime();
        ExplosionManager[] explosionManagers = GameObject.FindObjectsOfType<ExplosionManager>();
        foreach (ExplosionManager manager in explosionManagers) {
            manager.Reset();
        }

        ExplosionSounds[] explosionSounds = GameObject.FindObjectsOfType<ExplosionSounds>();
        foreach (ExplosionSounds s in explosionSounds) {
            // Calls Start directly so each ExplosionSounds runs its setup again.
            s.Start();
        }

        MovingObject[] movingObjects = GameObject.FindObjectsOfType<MovingObject>();
        foreach (MovingObject o in movingObjects) {
            o.Reset();
        }

        foreach (MovingGear g in GameObject.FindObjectsOfType<MovingGear>()) {
            g.Reset();
        }

        targetParent = null;
        previousParent = null;
        transform.position = resetPosition;
        transform.rotation = resetRotation;

        isAlive = true;
        health = initialHealth;
        updateHealthIndicator();

        Vector3 cameraPos = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
        Camera.main.transform.position = cameraPos;

        setFace(FaceType.NEUTRAL);
    }

    /// <summary>
    /// The lives shown are regular plus extra lives. Shield health is shown only while the shield
    /// is up; otherwise 0 is shown.
    /// </summary>
    public void updateHealthIndicator() {
        if (HealthIndicator.Instance != null) {
            HealthIndicator.Instance.SetNumShields(EncryptedPlayerPrefs.GetInt("numShields"));
            int shownShieldHealth = (shielded) ? shieldHealth : 0;
            HealthIndicator.Instance.Refresh(getNumLives() + getNumExtraLives(), health, shownShieldHealth);
        }
    }

    /// <summary>
    /// Captures the current parent as well, so the saved parent is null if this is called while the
    /// player is in the air.
    /// </summary>
    public void SetResetLocation() {
        resetPosition = transform.position;
        resetRotation = transform.rotation;
        resetParent = parentGear;
    }

    public int getNumLives() {
        return EncryptedPlayerPrefs.GetInt("numLives");
    }

    public int getNumExtraLives() {
        return EncryptedPlayerPrefs.GetInt("numExtraLives");
    }

    public int getHealth() {
        return health;
    }

    /// <summary>
    /// Spends one stored shield and gives it 3 points. Nothing happens if a shield is already up or
    /// none are stored. The neutral face is set again so the armored variant shows.
    /// </summary>
    public void ActivateShield() {
        if (!shielded) {
            int numShields = EncryptedPlayerPrefs.GetInt("numShields");
            if (numShields > 0) {
                numShields--;
                EncryptedPlayerPrefs.SetInt("numShields", numShields);
                shielded = true;
                shieldHealth = 3;
                setFace(FaceType.NEUTRAL);
                HealthIndicator.Instance.SetNumShields(numShields);
                updateHealthIndicator();
            }
        }
    }

    /// <summary>
    /// Disables jumping, rotation controls and camera follow. It waits 2 s, pans to the tutorial
    /// target, shows the label for 5 s, pans back and then turns everything on again. The level
    /// timer starts only after the pan ends.
    /// </summary>
    private IEnumerator panTutorial() {
        jumpEnabled = false;

        Controller.Instance.clockwiseEnabled = false;
        Controller.Instance.counterclockwiseEnabled = false;
        Vector3 originalCameraPosition = Camera.main.transform.position;
        Camera.main.GetComponent<CameraManager>().enabled = false;

        yield return new WaitForSeconds(2);
        yield return StartCoroutine(tweenCameraPosition(Tutorial.Instance.panCamera.transform.position, Tutorial.Instance.cameraPanSpeed1));

        NGUITools.SetActive(Tutorial.Instance.panLabel.gameObject, true);

        yield return new WaitForSeconds(5);

        NGUITools.SetActive(Tutorial.Instance.panLabel.gameObject, false);
        yield return StartCoroutine(tweenCameraPosition(originalCameraPosition, Tutorial.Instance.cameraPanSpeed2));

        yield return new WaitForSeconds(0.5f);
        Camera.main.GetComponent<CameraManager>().enabled = true;
        TimeLabel.Instance.tutorialTime = (int)Time.timeSinceLevelLoad;
        NGUITools.SetActive(TimeLabel.Instance.timeLabel.gameObject, true);

        jumpEnabled = true;
        Controller.Instance.clockwiseEnabled = true;
        Controller.Instance.counterclockwiseEnabled = true;
    }

    /// <summary>
    /// Moves the camera a fixed speed × deltaTime each frame toward the target. Once the remaining
    /// distance is smaller than one step, it snaps to the target so it does not overshoot. At speed
    /// 10 and 0.02 s per frame, the step is 0.2, so a gap of 0.15 snaps at once.
    /// </summary>
    private IEnumerator tweenCameraPosition(Vector3 targetPosition, float cameraPanSpeed) {
        Vector3 cameraMovement = targetPosition - Camera.main.transform.position;
        float moveAmount = cameraPanSpeed * Time.deltaTime;

        while (moveAmount < cameraMovement.magnitude) {
            Camera.main.transform.position += (cameraMovement.normalized * moveAmount);
            yield return null;
            cameraMovement = targetPosition - Camera.main.transform.position;
            moveAmount = cameraPanSpeed * Time.deltaTime;
        }
        Camera.main.transform.position = targetPosition;

    }

    /// <summary>
    /// The clone is not parented, so it stays where it spawned while the player moves on.
    /// </summary>
    public void ShowFloatingText(string text) {
        FloatingText instanceFloatingText = ((GameObject)GameObject.Instantiate(floatingText.gameObject, transform.position + floatingTextOffset, Quaternion.identity)).GetComponent<FloatingText>();
        instanceFloatingText.text = text;
    }

    /// <summary>
    /// Takes the hit straight from health, ignoring the shield. The health sprite is enlarged
    /// beside the tutorial label, and the indicator updates after 0.5 s. After 1.5 s more, it
    /// tweens back to its saved place over 1 s, and then the lives label appears.
    /// </summary>
    private IEnumerator damageTutorial(int damageAmount) {
        Tutorial.Instance.damageTutorial = false;
        health -= damageAmount;

        originalHealthPosition = HealthIndicator.Instance.healthIndicatorSprite.transform.localPosition;
        originalHealthScale = HealthIndicator.Instance.healthIndicatorSprite.transform.localScale;

        Vector3 tutorialPosition = Tutorial.Instance.healthTutorialLabel.transform.position;
        HealthIndicator.Instance.healthIndicatorSprite.transform.position = new Vector3(tutorialPosition.x, tutorialPosition.y + 0.35f, tutorialPosition.z);
        HealthIndicator.Instance.healthIndicatorSprite.transform.localScale = new Vector3(114, 114, 1);

        NGUITools.SetActive(Tutorial.Instance.healthTutorialLabel.gameObject, true);
        NGUITools.SetActive(HealthIndicator.Instance.healthIndicatorSprite.gameObject, true);

        yield return new WaitForSeconds(0.5f);

        updateHealthIndicator();

        if (health <= 0) {
            StartCoroutine(Die());
        } else {
            audio.PlayOneShot(damagedSound);
            damageVfx.Play();
        }

        timeLastDamaged = Time.time;

        yield return new WaitForSeconds(1.5f);

        TweenScale.Begin(HealthIndicator.Instance.healthIndicatorSprite.gameObject, 1, originalHealthScale);
        TweenPosition.Begin(HealthIndicator.Instance.healthIndicatorSprite.gameObject, 1, originalHealthPosition);

        yield return new WaitForSeconds(1);

        NGUITools.SetActive(HealthIndicator.Instance.numLivesLabel.gameObject, true);
        NGUITools.SetActive(Tutorial.Instance.healthTutorialLabel.gameObject, false);
    }

    /// <summary>
    /// Ignored while the player is dead or the armor is breaking. Each FaceType picks its armored
    /// texture while shielded. The texture is written to sharedMaterial, so every renderer using
    /// that material changes too.
    /// </summary>
    private void setFace(FaceType faceType) {
        if (!isAlive) {
            return;
        } else if (breakingArmor) {
            return;
        }

        Texture faceTexture = null;

        switch (faceType) {
            case FaceType.DAMAGED:
                faceTexture = shielded ? armorDamageFace : damagedFace;
                break;
            case FaceType.JUMP:
                faceTexture = shielded ? armorJumpFace : jumpFace;
                break;
            case FaceType.NEUTRAL:
                faceTexture = shielded ? armorNeutralFace : neutralFace;
                break;
            case FaceType.VICTORY:
                faceTexture = shielded ? armorVictoryFace : victoryFace;
                break;
        }

        if (faceTexture != null) {
            renderer.sharedMaterial.mainTexture = faceTexture;
        }
    }
}
