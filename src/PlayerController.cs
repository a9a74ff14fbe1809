using System.Collections;
using UnityEngine;

//Handles player input, player movement and animation
public class PlayerController : MonoBehaviour {

    public enum PlayerStates
    {
        RUNNING,
        JUMPING,
        SLIDING,
        GROUNDPOUND,
        DEAD,
        BOUNCING,
        TUMBLING
    }

    public delegate void EventHandler();

    //Animation names
    private const string ANIMATION_JUMP = "jump_midair";
    private const string ANIMATION_SLIDESTART = "slide_entry";
    private const string ANIMATION_RUN = "walk";
    private const string ANIMATION_RUN_TWO_HANDED = "walk_shotgun";
    private const string ANIMATION_SLIDELOOP = "slide_loop";
    private const string ANIMATION_GROUNDPOUND = "groundpound";
    private const string ANIMATION_DEATH_KNOCKBACK = "death_knockback";
    private const string ANIMATION_DEATH_GROUND = "death_ground";
    private const string ANIMATION_RUN_CROUCH = "walk_crouch";
    private const string ANIMATION_RUN_CROUCH2HAND = "walk_crouch2hand";
    private const string ANIMATION_TUMBLE = "tumble";

    //Animation speeds
    private const float JUMP_SPEED = 0.8f;
    private const float SLIDESTART_SPEED = 1.0f;
    private const float RUN_SPEED = 0.0f; //dynamically updated during the game via how far the player moves. This is a default value.
    private const float SLIDELOOP_SPEED = 1.0f;
    private const float GROUNDPOUND_SPEED = 2.0f;
    private const float DEATH_KNOCKBACK_SPEED = 1.0f;
    private const float DEATH_GROUND_SPEED = 1.0f;
    private const float RUN_CROUCH_SPEED = 2.0f;
    private const float TUMBLE_SPEED = 0.2f;

    private const float DEATH_ZOOM_MAX = 4.5f;
    private const float MAX_INVINCIBILITY = 3.5f;

    private PlayerStates state = PlayerStates.RUNNING;
    private bool isTwoHandedWeaponSelected = false;

    //Speed setups
    private float maxSpeed = 12;
    private float minSpeed = 8;
    private float increasingSpeed = 3.5f;
    private float speedModifier;
    private float slowdownDecayRate = 1.0f;

    //Jump variable
    private float startingJumpSpeed = 30;
    private float jumpSpeed;

    //Groundpound variables
    private float maxGroundPoundSpeed = -50;
    private float groundPoundSpeed;

    //Slide Kick variables
    private float maxSlideKickTime = 0.8f;
    private float slideKickTime;

    //Bounce variables
    private float startingBounceSpeed = 20;
    private float bounceSpeed;

    //Death variables
    private float startingDeathKnockbackSpeed = 8;
    private float deathKnockbackSpeed;
    private Vector3 deathCameraOffset = Vector3.zero;

    //Lane setup
    public Camera followCam;
    public Camera uiCamera;
    public Camera deathTransitionCam;
    private Vector3 followCamDiff;
    private float followCamStartingZ;
    private Vector3 followCamStartingPos;
    private Quaternion followCamStartingRot;

    //Lane variables
    private int targetLane = 1; //0 = bottom, 1 = middle, 2 = up
    private float laneChangeSpeed = 32;
    private bool laneChangeInProgress;
    private float timeBeforeRevertingLanes;
    private bool mustRevertLane;
    public Transform[] lanePositions;
    public float yHeightForSky;

    //Weapon variables
    private float weaponSwitchTimer;
    private float weaponSwitchTimerMax = 0.25f;
    private bool isPrimaryWeaponSelected = true;

    public PlayerCharacter playerCharacter;
    public Transform secondaryFireButton;
    public AmmoBar ammoBar;
    public int slideKickDamage = 3;

    private Weapon currPrimaryWeapon;
    private Weapon currSecondaryWeapon;
    private Weapon currWeapon;
    private Vector3 aimPoint;


    //Foot step audio
    private float lastFootstepAudioIndex = -1;


    public CharacterController characterController;
    public TriggerEventController impactTriggerHandler;
    public TriggerEventController pickupTriggerHandler;

    //Changing impact box size variables
    public BoxCollider impactBoxCollider;
    public float groundpoundImpactSizeY;
    private Vector3 groundpoundImpactSize;
    private Vector3 initialImpactSize;


    //Particle emitter game objects
    public GameObject jumpParticleEmitter;
    public GameObject jumpParticleEmitter_majortom;
    public GameObject laneChangeParticle;
    public GameObject groundpoundParticles;
    public ParticleSystem slidekickParticles;

    //Gear toggle flags
    public bool isMajorTomEnabled;
    public bool isGroundPoundAbilityEnabled;
    public bool isSlideKickAbilityEnabled;


    //Running animation variables
    private float prevRunAnimationTime;
    private float runAnimationLength;


    //Audio source for playing footstep
    private AudioSource footStepsAudioSource;

    //Original player position and rotation
    private Vector3 startingPos;
    private Quaternion startingRot;


    private bool isMovementActionReadyStance;

    //Drive from menu variables
    public bool transitioningFromMenu = false;
    public Transform lerpTarget;
    public GameObject RVPrefab;
    private GameObject RVInstance;
    private float lerpProgress = 0f;
    private Vector3 lerpFromPos;
    private Vector3 lerpToPos;
    private Quaternion lerpFromRot;
    private Vector3 initialCamPos;
    private Vector3 initialPlayerPos;
    public float driveDuration = 3.0f;
    public float tumbleDuration = 1.0f;
    private float lerpDuration = 3f;
    private RVDrive driveScript;

    //Side lane collision flags
    private bool isDiverting;
    public static Vector3 playerPos;
    private bool isDeathInProgress;

    //Invincibility
    private float invincibilityTimer;


    //Boom box reference
    public GameObject boomBoxObj;


    //This makes sure the TW scripts are all initialized before PC
    void Awake()
    {
        // Handling animation speed
        animation[ANIMATION_JUMP].speed = JUMP_SPEED;
        animation[ANIMATION_SLIDESTART].speed = SLIDESTART_SPEED;
        animation[ANIMATION_RUN].speed = RUN_SPEED;
        animation[ANIMATION_RUN_TWO_HANDED].speed = RUN_SPEED;
        animation[ANIMATION_SLIDELOOP].speed = SLIDELOOP_SPEED;
        animation[ANIMATION_GROUNDPOUND].speed = GROUNDPOUND_SPEED;
        animation[ANIMATION_DEATH_KNOCKBACK].speed = DEATH_KNOCKBACK_SPEED;
        animation[ANIMATION_DEATH_GROUND].speed = DEATH_GROUND_SPEED;
        animation[ANIMATION_RUN_CROUCH].speed = RUN_CROUCH_SPEED;
        animation[ANIMATION_RUN_CROUCH2HAND].speed = RUN_CROUCH_SPEED;
        animation[ANIMATION_TUMBLE].speed = TUMBLE_SPEED;

        startingPos = transform.position;
        startingRot = transform.rotation;

        followCamStartingPos = followCam.transform.position;
        followCamStartingRot = followCam.transform.rotation;

        //Groundpound size change setup
        initialImpactSize = impactBoxCollider.size;
        groundpoundImpactSize = new Vector3(initialImpactSize.x, groundpoundImpactSizeY, initialImpactSize.z);

        runAnimationLength = animation[ANIMATION_RUN].length;

        followCamDiff = followCam.transform.position - transform.position;
        followCamStartingZ = followCam.transform.position.z;
        MakeAspectRatioChangesToCameraPosition();

        followCam.transparencySortMode = TransparencySortMode.Orthographic;
    }

    private void MakeAspectRatioChangesToCameraPosition()
    {
        if (Platforms.IsMobileSixteenByNine || Platforms.IsMobileSixteenByTen)
        {

            // On 16:9, 16:10 and 3:2 mobile screens the camera offset and the starting z are
            // shifted. This runs once, from Awake.
            followCamDiff += new Vector3(2f, -2f, 0f);
            followCamStartingZ += 4f;
        }
        else if (Platforms.IsMobileThreeByTwo)
        {
            followCamDiff += new Vector3(1f, -2f, 0f);
            followCamStartingZ += 4f;
        }
    }

    void Start()
    {
    }

    public void Init()
    {
        //Death camera offset/static at [0,0,0]
        deathCameraOffset = Vector3.zero;
        
        //Flags
        isGroundPoundAbilityEnabled = false;
        isSlideKickAbilityEnabled = false;
        isMajorTomEnabled = false;

        ammoBar.Init(followCam);

        //Lane setup
        targetLane = 1;
        // This sets the forward speed to 3.5, and the clamp in ManualUpdate then raises it to
        // minSpeed.
        increasingSpeed = 3.5f;

        //Jump variables
        jumpSpeed = 0;
        //Groundpound variables
        groundPoundSpeed = 0;
        //Bounce variables
        bounceSpeed = 0;
        //Decath variables
        deathKnockbackSpeed = 0;

        //Lane change variables
        laneChangeInProgress = false;
        timeBeforeRevertingLanes = 0;
        mustRevertLane = false;

        //Weapon variables
        currPrimaryWeapon = null;
        currSecondaryWeapon = null;
        currWeapon = null;

        //Animation clip time
        prevRunAnimationTime = 0;

        //Bool for settings primary or secondary weapon
        isPrimaryWeaponSelected = true;

        //Check the last sound effect played for footstep
        lastFootstepAudioIndex = -1;

        playerCharacter.ResetPlayerColor();
        
        //Transform
        transform.position = startingPos;
        transform.rotation = startingRot;


        boomBoxObj.SetActive(false);


        impactBoxCollider.size = initialImpactSize;

        invincibilityTimer = 0;

        // Abilities are applied after their flags are cleared above, so only the currently
        // selected gear is active.
        AbilitiesSetup();

        LoadPrimaryWeapon(0);
        SelectPrimaryWeapon();
    }

    public void InitTransition()
    {

        uiCamera.enabled = false;

        if (GameObject.FindWithTag("CameraTarget"))
        {
            followCam.transform.position = GameObject.FindWithTag("CameraTarget").transform.position;
            initialCamPos = followCam.transform.position;
        }
        else
            followCam.transform.position = initialCamPos;


        driveScript = GameObject.FindWithTag("RVObj").transform.GetComponent<RVDrive>();


        lerpProgress = 0;

        followCam.transform.eulerAngles = new Vector3(0f, 5.259155f, 0f);
        followCam.fieldOfView = 60f;
        lerpFromPos = followCam.transform.position;
        lerpToPos = new Vector3(driveScript.stopTarget.transform.position.x, followCamStartingPos.y, followCamStartingPos.z);
        lerpFromRot = followCam.transform.rotation;
        lerpDuration = driveDuration;



        PrimaryController.playAllManualUpdates = false;

        initialPlayerPos = transform.position;
        initialPlayerPos.z = 0;

        StartCoroutine(WaitAndStartTransitionFromMenu());

    }

    private IEnumerator WaitAndStartTransitionFromMenu()
    {
        //NOTE: this is to wait for Rewired to finish initializing cause when 
        //the app quits out of the main game  loop, we need the same startup sequence. This avoids threading issues and bugs. 
        yield return null;

        //2 for rewired to finish initializing then to initiate the transition
        yield return null;
        transitioningFromMenu = true;
    }


    /// <summary>
    /// The footstep source is borrowed from the pool and returned in OnDisable. The trigger
    /// handlers are subscribed and unsubscribed in matching pairs.
    /// </summary>
    void OnEnable()
    {
        if (footStepsAudioSource == null)
        {
            footStepsAudioSource = AudioManager.Instance.FetchAvailableAudioSourceManual();
        }
        impactTriggerHandler.myTriggerEntered += ImpactTriggerEntered;
        impactTriggerHandler.myTriggerExited += ImpactTriggerExited;
        pickupTriggerHandler.myTriggerEntered += PickupTriggerEntered;
    }

    void OnDisable()
    {
        if (footStepsAudioSource != null)
        {
            AudioManager.Instance.ReleaseAudioSourceManual(footStepsAudioSource);
            footStepsAudioSource = null;
        }
        impactTriggerHandler.myTriggerEntered -= ImpactTriggerEntered;
        impactTriggerHandler.myTriggerExited -= ImpactTriggerExited;
        pickupTriggerHandler.myTriggerEntered -= PickupTriggerEntered;
    }

    public event EventHandler myDeath;

    //Public read access
    public bool IsMovementActionReadyStance { get { return isMovementActionReadyStance; } }
    public bool IsPrimaryWeaponSelected { get { return isPrimaryWeaponSelected; } }
    public Weapon CurrSecondary { get { return currSecondaryWeapon; } }
    public bool IsInvincibility { get { return invincibilityTimer > 0; } }

    private void CameraZoomOut()
    {
        // The RV is driven from the same progress value as the camera, so the vehicle and the
        // camera stay in step.
        driveScript.Drive(lerpProgress);
        if (lerpProgress < 1)
        {
            followCam.transform.position = Vector3.Lerp(lerpFromPos, lerpToPos, lerpProgress);
            followCam.fieldOfView = Mathf.Lerp(60, 35, lerpProgress);
            followCam.transform.rotation = Quaternion.Lerp(lerpFromRot, followCamStartingRot, lerpProgress);
            // The 0.85 factor stretches the zoom-out to about driveDuration / 0.85. Example: a 3 s
            // drive takes roughly 3.5 s.
            lerpProgress += Time.deltaTime * (1 / lerpDuration) * 0.85f;
        }
        else
        {
            // When the drive ends, the player is placed 7 units above the RV and tumbles down.
            // Manual updates resume at the same moment.
            transitioningFromMenu = false;
            Vector3 truePlayerDrivePos = new Vector3(driveScript.transform.position.x, driveScript.transform.position.y + 7, driveScript.transform.position.z);
            transform.position = truePlayerDrivePos;
            Tumble();
            PrimaryController.playAllManualUpdates = true;
        }
    }


    void Update()
    {
        if (transitioningFromMenu)
        {
            CameraZoomOut();
        }

        weaponSwitchTimer -= Time.deltaTime;

        playerPos = transform.position;
    }

    public void ManualUpdate()
    {
        if (Weapon.doesAmmoRequiredUpdating)
        {
            if (!isPrimaryWeaponSelected && currWeapon != null)
            {
                GameStats.instance.UpdateRemainingSecondaryAmmo(currWeapon.RemainingAmmoCount);
                UpdateSecondaryWeaponAmmoBar();
                // The return to the primary weapon is delayed by 0.5 s and checked again
                // afterwards, in case ammo was refilled or the player has already switched.
                if (currWeapon.RemainingAmmoCount == 0)
                {
                    StartCoroutine(WaitAndSelectPrimaryWeapon());
                }
            }
            // The shared flag is cleared after one read, so each ammo change is processed once.
            Weapon.doesAmmoRequiredUpdating = false;
        }
        //Movement vector
        Vector3 movementVector = Vector3.zero;
        // While dead, the player only slides back and falls; lane, weapon and invincibility
        // updates are all skipped. The early return keeps the forward-speed ramp frozen during
        // death.
        if (state == PlayerStates.DEAD)
        {
            movementVector.x -= deathKnockbackSpeed * Time.deltaTime;
            movementVector.y -= 9.81f * Time.deltaTime;
            // The knockback speed decays exponentially at a rate of 3 per second and is zeroed
            // below 0.5 so the slide ends instead of creeping on indefinitely.
            deathKnockbackSpeed -= deathKnockbackSpeed * Time.deltaTime * 3;
            if (deathKnockbackSpeed < 0.5f)
            {
                deathKnockbackSpeed = 0;
            }

            characterController.Move(movementVector);
            return;
        }

        //Smoothly increase increasingSpeed to maxSpeed over time
        increasingSpeed += Time.deltaTime / 15;
        increasingSpeed = Mathf.Clamp(increasingSpeed, minSpeed, maxSpeed);


        //Speed control
        movementVector.x += (increasingSpeed - speedModifier) * Time.deltaTime;
        if (speedModifier > 0)
        {
            speedModifier -= Time.deltaTime * slowdownDecayRate;
        }



        //-9.81 for fake gravity when running (for optimized controller.isgrounded detection)
        movementVector.y -= 9.81f * Time.deltaTime;


        if (state == PlayerStates.JUMPING)
        {
            movementVector.y += (jumpSpeed * Time.deltaTime);
            if (isMajorTomEnabled)
                jumpSpeed -= Time.deltaTime * jumpSpeed * 2.8f * 2.1f;
            else
                jumpSpeed -= Time.deltaTime * jumpSpeed * 2.8f; 
            if (jumpSpeed < 0)
            {
                jumpSpeed = 0;
            }
        }
        else if (state == PlayerStates.GROUNDPOUND)
        {
            Debug.Log(groundPoundSpeed);
            movementVector.y += (groundPoundSpeed * Time.deltaTime);
            // groundPoundSpeed starts at half the remaining jump speed and drops by 50 per second
            // down to maxGroundPoundSpeed, turning the remaining upward motion into a downward
            // one.
            groundPoundSpeed -= 50 * Time.deltaTime;
            if (groundPoundSpeed < maxGroundPoundSpeed)
            {
                groundPoundSpeed = maxGroundPoundSpeed;
            }
        }

        //Slide kick progress control
        if (state == PlayerStates.SLIDING)
        {
            slideKickTime += Time.deltaTime;
            if (slideKickTime > maxSlideKickTime)
            {
                StopSlideKick();
            }
        }

        if (state == PlayerStates.BOUNCING)
        {
            // A bounce reverses the forward motion, pushing the player backwards while it lasts.
            movementVector.x *= -1;
            movementVector.y += (bounceSpeed * Time.deltaTime);
            bounceSpeed -= Time.deltaTime * bounceSpeed * 2.8f;
            if (bounceSpeed < 0)
            {
                bounceSpeed = 0;
            }
        }

        if (state == PlayerStates.TUMBLING)
        {
            // The tumble moves the player by setting the transform directly from the RV drop point
            // to the starting lane. The return skips the lane logic and characterController.Move
            // for the whole tumble.
            if (lerpProgress < 1f)
            {
                transform.position = Vector3.Lerp(lerpFromPos, lerpToPos, lerpProgress);
                lerpProgress += Time.deltaTime * (1 / lerpDuration);
            }
            else
            {
                AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.landing);
                CFX_SpawnSystem.SpawnAndPlay(jumpParticleEmitter, transform.position, Quaternion.identity);
                uiCamera.enabled = true;
                state = PlayerStates.RUNNING;
                animation.CrossFade(ANIMATION_RUN, 0.25f);
            }
            return;
        }

        //Force to stay within lane
        float targetLaneZ = lanePositions[targetLane].position.z;
        float differenceBetweenTargetLaneZ = Mathf.Abs(targetLaneZ - transform.position.z);
        if (transform.position.z != targetLaneZ)
        {
            if (targetLaneZ > transform.position.z)
            {
                movementVector.z += laneChangeSpeed * Time.deltaTime;
            }
            else
            {
                movementVector.z -= laneChangeSpeed * Time.deltaTime;
            }

            // The sideways step is clamped to the remaining distance so the player lands exactly
            // on the lane's z and does not oscillate across it.
            movementVector.z = Mathf.Clamp(movementVector.z, -differenceBetweenTargetLaneZ, differenceBetweenTargetLaneZ);
        }

        float prevZPos = transform.position.z;
        float prevXPos = transform.position.x;
        CollisionFlags collFlags = characterController.Move(movementVector);

        //mark as end of changing lanes
        float currentDifferenceBetweenZPos = Mathf.Abs(targetLaneZ - transform.position.z);
        // The lane change counts as finished within 0.1 units of the lane's z. Until then, a side
        // collision can still revert it.
        if (currentDifferenceBetweenZPos < 0.1f)
        {
            laneChangeInProgress = false;
        }

        float currZPos = transform.position.z;
        float tValue = 0;
        if (movementVector.z != 0) // player is being moved between lanes
        {
            // tValue is the fraction of the requested sideways move that was actually applied. A
            // value near zero while touching something at the sides means the lane change is
            // blocked.
            tValue = (currZPos - prevZPos) / movementVector.z;
            //The t values are less than 0.01f as there is a weird bug where characterController.move will return minute values as a 0.00001f t value. 
            if ((collFlags & CollisionFlags.Sides) != 0 && laneChangeInProgress && tValue < 0.01f || laneChangeInProgress && mustRevertLane)
            {

                timeBeforeRevertingLanes += Time.deltaTime;
                if (timeBeforeRevertingLanes > 0.03f)
                {
                    if (movementVector.z > 0)
                    {
                        ChangeLanes(false);
                    }
                    else
                    {
                        ChangeLanes(true);
                    }
                    mustRevertLane = false;
                }
            }
            else
            {
                timeBeforeRevertingLanes = 0f;
            }

        }
        else
        {
            timeBeforeRevertingLanes = 0;
        }


        float currXPos = transform.position.x;
        float xVelocity = currXPos - prevXPos;

        //we do the transform.position.x - prev.x / deltaTime to get the xvelociity
        float multiplier = 0f;
        if (Time.deltaTime != 0)
        {
            // Animation speed follows measured forward speed rather than intended speed, so a
            // blocked player's legs stop moving. Example: moving 0.2 units in a 0.02 s frame is 10
            // units/s, giving a clip speed of 2.3.
            multiplier = ((xVelocity / Time.deltaTime) * 0.23f);
        }
        animation[ANIMATION_RUN].speed = multiplier;
        animation[ANIMATION_RUN_TWO_HANDED].speed = multiplier;
        // The crouch clips are driven by the same measured speed as the walk clips, so every
        // running clip slows to a stop when forward progress stalls against an obstacle.
        animation[ANIMATION_RUN_CROUCH].speed = multiplier;
        animation[ANIMATION_RUN_CROUCH2HAND].speed = multiplier;

        if ((state == PlayerStates.RUNNING) && characterController.isGrounded
            && (animation[ANIMATION_RUN].time > 0.2f) && (xVelocity != 0f))
        {
            // Times are taken modulo the clip length, so a loop wrap shows up as the current time
            // being smaller than the previous time. FootstepCheck relies on that drop.
            FootstepCheck(prevRunAnimationTime % runAnimationLength, animation[ANIMATION_RUN].time % runAnimationLength);
        }
        prevRunAnimationTime = animation[ANIMATION_RUN].time;

        if (state == PlayerStates.JUMPING || state == PlayerStates.GROUNDPOUND|| state == PlayerStates.BOUNCING)
        {
            // The landing check only runs while falling or level, so the take-off frame of a jump,
            // when the player is still grounded, does not end the jump immediately.
            if (movementVector.y <= 0 && characterController.isGrounded)
            {
                if (state == PlayerStates.GROUNDPOUND)
                {
                    AudioManager.Instance.Play(SoundsGeneral.Instance.groundPoundExplosion);
                    CFX_SpawnSystem.SpawnAndPlay(groundpoundParticles, transform.position, Quaternion.identity);
                    // The impact box grows only for the duration of the ground pound and is
                    // restored on landing.
                    impactBoxCollider.size = initialImpactSize;
                }
                else if (state == PlayerStates.BOUNCING)
                {
                    speedModifier = 4;
                }
                //must transition the player movement animation to running
                state = PlayerStates.RUNNING;
                SetRunType(0.1f);
                prevRunAnimationTime = 0;
                AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.landing);
            }
        }
 

        if (currWeapon != null)
        {
            CalcAimWeapon();
            currWeapon.firePos = playerCharacter.weaponPivotStatic.position;
            currWeapon.aimPoint = aimPoint;
            currWeapon.ManualUpdate();
        }

        if (IsInvincibility)
        {
            invincibilityTimer -= Time.deltaTime;
            if (invincibilityTimer < 0)
            {
                invincibilityTimer = 0;
            }
        }

        // Example: a height of -30 gives 0.3. The result is clamped to the range 0 to 0.6.
        yHeightForSky = Mathf.Clamp(-transform.position.y / 100f, 0f, 0.6f);
    }

    public void ManualLateUpdate()
    {
        //Prevent Camera from going through ceiling.
        float targetSwayZPos = 1;
        // The camera's z is pulled back further as the player rises and is clamped between -29 and
        // 0. Its height is clamped between 0 and 20, which keeps it below the ceiling.
        float camZMaxPos = followCamStartingZ - targetSwayZPos * 2;
        camZMaxPos -= transform.position.y;
        float camYClampUp = 20;
        float camZClampDown = -29f;
        Vector3 targetCamPos = new Vector3(followCamDiff.x + transform.position.x, Mathf.Clamp(followCamDiff.y + transform.position.y + 1, 0, camYClampUp), Mathf.Clamp(camZMaxPos, camZClampDown, 0));

        if (state == PlayerStates.DEAD)
        {
            // While dead, the camera offset drifts until its z reaches 4.5. After revival, it
            // eases back to zero at twice that rate, with each axis clamped at zero.
            if (deathCameraOffset.z < DEATH_ZOOM_MAX)
            {
                deathCameraOffset.z += Time.deltaTime * 1.2f;
                deathCameraOffset.y -= Time.deltaTime * 1f;
                deathCameraOffset.x -= Time.deltaTime * 1.8f;
            }
            targetCamPos += deathCameraOffset;
        }
        else if (deathCameraOffset != Vector3.zero) //Reset the death camera offset back to the position to default
        {
            deathCameraOffset.z -= Time.deltaTime * 2.4f;
            if (deathCameraOffset.z < 0)
                deathCameraOffset.z = 0;
            deathCameraOffset.y += Time.deltaTime * 2;
            if (deathCameraOffset.y > 0)
                deathCameraOffset.y = 0;
            deathCameraOffset.x += Time.deltaTime * 3.6f;
            if (deathCameraOffset.x > 0)
                deathCameraOffset.x = 0;

        }


        // The camera follows with a frame-rate-dependent lerp factor of 4 times deltaTime, which
        // smooths jumps and lane changes.
        followCam.transform.position = Vector3.Lerp(followCam.transform.position, targetCamPos, Time.deltaTime * 4);

        AimPositionWeapon();
    }

    private void AbilitiesSetup()
    {
        InventoryGroup gearGroup = GlobalStorage.Instance.InventoryMaster.GetGroupByType(InventoryGroupTypes.Gear);
        InventoryItem selectedGear = gearGroup.GetSelectedInventoryItem();

        //Apply abilities
        if(selectedGear == null)
        {
            playerCharacter.UnloadAllGear();
        }
        else
        {
            EnableAbility(selectedGear);
        }
    }

    private void EnableAbility(InventoryItem item)
    {
        playerCharacter.EquipGear(item);

        if (item.Type == InventoryItemTypes.GroundPound)
        {
            isGroundPoundAbilityEnabled = true;
        }
        else if (item.Type == InventoryItemTypes.SlideKick)
        {
            isSlideKickAbilityEnabled = true;
        }
        else if (item.Type == InventoryItemTypes.Diamonds)
        {
            NutsManager.areDiamonds = true;
        }
        else if (item.Type == InventoryItemTypes.RankBoost)
        {
            RankPointManager.currentRankMultiplier = RankPointManager.boostedRankMultiplier;
        }
        else if (item.Type == InventoryItemTypes.Magnetic)
        {
            NutsManager.areMagnetic = true;
        }
        else if (item.Type == InventoryItemTypes.MajorTom)
        {
            isMajorTomEnabled = true;
        }
        else if (item.Type == InventoryItemTypes.Hermes)
        {
            // Hermes gear skips ahead as soon as it is equipped at Init, so it is not a toggle
            // flag.
            GameStats.instance.SkipToOilfields();
        }
    }

    public bool ChangeLanes(bool isUp)
    {
        bool laneChanged = false;

        if(isDiverting == false) //Regardless to the button push, if the player is being diverted, player will not be able to move out of lane
        {
            if (isUp)
            {
                // Lane indices are bounded by lanePositions. A change at either edge returns false
                // with no effects or sound.
                if (targetLane < lanePositions.Length - 1)
                {
                    laneChangeInProgress = true;
                    timeBeforeRevertingLanes = 0f;
                    targetLane++;
                    laneChanged = true;

                    GameObject laneParticle = CFX_SpawnSystem.Spawn(laneChangeParticle, transform.position, Quaternion.identity);
                    laneParticle.particleSystem.startRotation = 263f;
                    laneParticle.particleSystem.Play();
                }
            }
            else
            {
                if (targetLane > 0)
                {

                    laneChangeInProgress = true;
                    timeBeforeRevertingLanes = 0f;
                    targetLane--;
                    laneChanged = true;

                    GameObject laneParticle = CFX_SpawnSystem.Spawn(laneChangeParticle, transform.position, Quaternion.identity);
                    laneParticle.particleSystem.startRotation = 259.8f;
                    laneParticle.particleSystem.Play();
                }
            }

            if (laneChanged)
            {
                AudioManager.Instance.Play(SoundsGeneral.Instance.laneChange);
            }
        }




        return laneChanged;
    }

    public void PrimaryWeaponFire(bool isBegan)
    {
        currWeapon.TriggerState(true, isBegan);
    }


    public void SecondaryWeaponFire(bool isBegan)
    {

        if (!isPrimaryWeaponSelected)
        {
            currWeapon.TriggerState(true,isBegan);
        }
        else
        {
            NoWeaponFire();
        }
    }

    public void UpdateSecondaryWeaponAmmoBar()
    {
        if (currSecondaryWeapon != null && currSecondaryWeapon.RemainingAmmoCount > 0)
        {
            // The bar shows the ratio of remaining to maximum ammo. Example: 6 of 24 gives 0.25.
            float amount = (float)currSecondaryWeapon.RemainingAmmoCount / (float)currSecondaryWeapon.maxAmmoCapacity;
            ammoBar.SetAmmo(amount);
        }
        else
        {
            ammoBar.SetAmmo(0);
        }

    }

    //This is when the button is lifted, should carry out something depending on the weapon type
    public void NoWeaponFire()
    {
        currWeapon.TriggerState(false,true);
    }

    private IEnumerator WaitAndSelectPrimaryWeapon()
    {
        yield return new WaitForSeconds(0.5f);
        if (!isPrimaryWeaponSelected)
        {
            if (currSecondaryWeapon == null || currSecondaryWeapon.RemainingAmmoCount == 0)
            {
                SelectPrimaryWeapon();
            }
        }
    }



    public void Jump()
    {

        //Only if the player is RUNNING and on the ground, can the player jump
        if ((state == PlayerStates.RUNNING) && characterController.isGrounded)
        {
            //Start the jump
            if (isMajorTomEnabled)
                jumpSpeed = startingJumpSpeed * 2;
            else
                jumpSpeed = startingJumpSpeed;
            animation.CrossFade(ANIMATION_JUMP);
            state = PlayerStates.JUMPING;
            
            AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.jumping);
            if (isMajorTomEnabled)
                CFX_SpawnSystem.SpawnAndPlay(jumpParticleEmitter_majortom, transform.position, Quaternion.identity);
            else
                CFX_SpawnSystem.SpawnAndPlay(jumpParticleEmitter, transform.position, Quaternion.identity);
        }
        //If the player is mid jumping and player taps, then activate groundpound
        else if (state == PlayerStates.JUMPING)
        {
            //Groundpound if player is allowed groundpundabilty and in the air
            if (isGroundPoundAbilityEnabled)
            {
                // The ground pound inherits half of the remaining jump speed, so the player first
                // keeps rising briefly before falling.
                groundPoundSpeed = (jumpSpeed / 2);
                state = PlayerStates.GROUNDPOUND;
                animation.Play(ANIMATION_GROUNDPOUND);

                //When groundpounding change the impact box size
                impactBoxCollider.size = groundpoundImpactSize;
            }
        }
        else if (state == PlayerStates.SLIDING) // player is in SLIDING state, must start block on spot to slide
        {


            StopSlideKick();
        }
    }

    public bool SlideKick()
    {
        //slidekick if player is running (on ground)
        if ((state == PlayerStates.RUNNING) && isSlideKickAbilityEnabled)
        {

            animation.CrossFade(ANIMATION_SLIDESTART);
            animation.CrossFadeQueued(ANIMATION_SLIDELOOP, 0.3f, QueueMode.PlayNow);

            state = PlayerStates.SLIDING;
            slideKickTime = 0;

            //Enable particles
            slidekickParticles.enableEmission = true;
            slidekickParticles.Play();
            Debug.Log("EMIT");
            return true;
        }
        else
        {
            return false;
        }
    }

    //Stopping the slide will activate the player back to running
    private void StopSlideKick()
    {
        if (state == PlayerStates.SLIDING)
        {
            state = PlayerStates.RUNNING;
            prevRunAnimationTime = 0;
            //turn off particle emission
            slidekickParticles.Stop();
            SetRunType(0.25f);
        }
    }

    public void CollectNuts(int amount)
    {
        //Add nuts and rank XP
        GameStats.instance.AddNuts(amount);

        //AudioManager plays some audio depending on the collected amount
        if (amount < 15)
        {
            AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.singleNut);
        }
        else
        {
            AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.multiNut);
        }

    }

    //Manupilates what players should do while impactimg an enemy depending on the player's current state
    public void ImpactedEnemy(Enemy enemy)
    {
        if (state == PlayerStates.GROUNDPOUND) //Kill enemy by groundpounds
        {
            enemy.KillWithReward();
        }
        else if (state == PlayerStates.SLIDING)//Kill enemy by slidekick if the enemy's health is at most the slide kick damage
        {
            // An enemy whose health is at most the slide kick damage dies outright. A tougher
            // enemy takes the damage and knocks the player back.
            if (enemy.Health <= slideKickDamage)
            {
                enemy.KillWithReward();
            }
            else
            {
                enemy.Damage(slideKickDamage);
                Bounceback();
            }
        }
        else
        {
            // When the player is invincible or the enemy is marked to die on contact, the enemy
            // dies without a reward. TakeDamage still runs afterwards, but it does nothing while
            // invincible.
            if (IsInvincibility || enemy.killOnPlayerImpact)
            {
                enemy.KillWithoutReward();
            }

            //If the player is running, jumping or on solely air, then the player dies. If player bounces, player does not die
            TakeDamage();
        }

    }

    //Called when player is impacted by a projectile (like barrels)
    public void ProjectileImpact()
    {
        TakeDamage();
    }


    public void TakeDamage()
    {
        if (IsInvincibility)
            return;

        Death();
    }

    public void InstantDeath()
    {
        Death();
    }

    //Death func
    private void Death()
    {
        // Death ignores calls while invincible or already dead, and it also requires a death
        // listener to be subscribed. Without a listener the player cannot die.
        if (!IsInvincibility && myDeath != null && state != PlayerStates.DEAD)
        {
            isDeathInProgress = true;
            state = PlayerStates.DEAD;
            // The state is set to DEAD before myDeath is raised, so any re-entrant damage during
            // the handlers is ignored.
            deathKnockbackSpeed = startingDeathKnockbackSpeed;
            //Call event based function. Much cleaner this way rather than pointing to above the necessary processes necesssary for player death
            myDeath();

            //Set weapon state to default
            if (currSecondaryWeapon != null)
            {
                currSecondaryWeapon.PutAway();
            }
            if (currPrimaryWeapon != null)
            {
                currPrimaryWeapon.PutAway();
            }

            animation.CrossFade(ANIMATION_DEATH_KNOCKBACK, 0.2f);
            // The coroutine is started by name so that UnDie can stop it by name.
            StartCoroutine ("DeathGround");


            AudioManager.Instance.Play(SoundsGeneral.Instance.playerDeath);
        }
    }

    public void UnDie()
    {
        // Stopping the coroutine prevents the ground pose from playing after a revival.
        // isDeathInProgress guards the case where the coroutine has already finished.
        if (isDeathInProgress)
        {
            StopCoroutine("DeathGround");
        }
        animation.Play(ANIMATION_RUN);
        state = PlayerStates.RUNNING;
        // Revival grants 3.5 s of invincibility. ManualUpdate counts it down, and TakeDamage and
        // Death both check it.
        invincibilityTimer = MAX_INVINCIBILITY;
        playerCharacter.InvincibilityFlash();
    }

    //Waits for the kncok back animation to play before playing the death ground animation
    private IEnumerator DeathGround()
    {
        yield return new WaitForSeconds(0.6f);
        if (isDeathInProgress)
        {
            animation.CrossFade(ANIMATION_DEATH_GROUND, 0.2f);
            isDeathInProgress = false;
        }
    }



    public void OutingEnd()
    {
        if (currSecondaryWeapon != null)
        {
            currSecondaryWeapon.PutAway();
            WeaponManager.Instance.ReleaseWeapon(currSecondaryWeapon);
        }
        if (currPrimaryWeapon != null)
        {
            currPrimaryWeapon.PutAway();
            WeaponManager.Instance.ReleaseWeapon(currPrimaryWeapon);
        }

        DeactivateMovementActionReadyStance();


        GameStats.instance.FinishCountingDuration();

        //Deactivate diamonds and magnets
        NutsManager.areDiamonds = false;
        NutsManager.areMagnetic = false;
        RankPointManager.currentRankMultiplier = RankPointManager.defaultRankMultiplier;
    }

    public void LoadPrimaryWeapon(int index)
    {
        if (currPrimaryWeapon != null)
        {
            currPrimaryWeapon.PutAway();
            WeaponManager.Instance.ReleaseWeapon(currPrimaryWeapon);
        }

        currPrimaryWeapon = WeaponManager.Instance.GetPrimaryWeapon();
        playerCharacter.AttachWeapon(currPrimaryWeapon, false);
    }

    public void LoadSecondaryWeapon(int index)
    {
        if (currSecondaryWeapon != null)
        {
            currSecondaryWeapon.PutAway();
            WeaponManager.Instance.ReleaseWeapon(currSecondaryWeapon);
        }
        currSecondaryWeapon = WeaponManager.Instance.GetUnlockedSecondaryWeapon(index);
        SetupCurrSecondaryWeapon();

    }

    public void LoadAnySecondaryWeapon(int index)
    {
        if (currSecondaryWeapon != null)
        {
            currSecondaryWeapon.PutAway();
            WeaponManager.Instance.ReleaseWeapon(currSecondaryWeapon);
        }
        currSecondaryWeapon = WeaponManager.Instance.GetAnySecondaryWeapon(index);
        SetupCurrSecondaryWeapon();
    }

    public void SetupCurrSecondaryWeapon()
    {
        if (currSecondaryWeapon != null)
        {
            currSecondaryWeapon.RefillAmmo();
            playerCharacter.AttachWeapon(currSecondaryWeapon, false);
            GameStats.instance.SetSecondaryWeaponButtonGraphic(currSecondaryWeapon.weaponGraphic);
            GameStats.instance.UpdateRemainingSecondaryAmmo(currSecondaryWeapon.RemainingAmmoCount);
            UpdateSecondaryWeaponAmmoBar();

            // A secondary weapon loaded while the secondary slot is active is taken out
            // immediately. Otherwise it stays holstered until selected.
            if (!isPrimaryWeaponSelected) // secondary weapon is currently taken out
            {
                currWeapon = currSecondaryWeapon;
                currWeapon.gameObject.SetActive(true);
                currWeapon.TakeOut();
            }
        }
    }

    public void SelectPrimaryWeapon()
    {
        //Weapon switch cooldown
        if (weaponSwitchTimer > 0)
        {
            return;
        }

        weaponSwitchTimer = weaponSwitchTimerMax;


        isPrimaryWeaponSelected = true;
        if (currWeapon != currPrimaryWeapon)
        {
            if (currSecondaryWeapon != null)
            {
                currSecondaryWeapon.PutAway();
                currSecondaryWeapon.gameObject.SetActive(false);
            }

            currWeapon = currPrimaryWeapon;
            currWeapon.gameObject.SetActive(true);
            currWeapon.TakeOut();
        }
        SetRunType(0);
    }

    public void SelectSecondaryWeapon()
    {
        // An empty or missing secondary weapon cannot be selected, and this check runs before the
        // cooldown so a refused call does not start it.
        if (currSecondaryWeapon == null || currSecondaryWeapon.RemainingAmmoCount == 0)
        {
            return;
        }

        //Weapon switch cooldown
        if (weaponSwitchTimer > 0)
        {
            return;
        }

        weaponSwitchTimer = weaponSwitchTimerMax;

        isPrimaryWeaponSelected = false;
        if (currWeapon != currSecondaryWeapon)
        {
            if (currPrimaryWeapon != null)
            {
                currPrimaryWeapon.PutAway();
                currPrimaryWeapon.gameObject.SetActive(false);
            }

            currWeapon = currSecondaryWeapon;
            currWeapon.gameObject.SetActive(true);
            currWeapon.TakeOut();
        }
        SetRunType(0);
    }

    private void CalcAimWeapon()
    {
        if (EnemyManager.instance != null)
        {
            Enemy nextEnemy = EnemyManager.instance.GetNextEnemy();

            Vector3 pivotPos = playerCharacter.weaponPivotStatic.position;

            if (nextEnemy != null)
            {
                aimPoint = nextEnemy.enemyBody.ClosestPointOnBounds(pivotPos);
            }
            else
            {
                // With no enemy ahead, the aim point is set one unit forward so the weapon aims
                // straight.
                aimPoint = playerCharacter.weaponPivotStatic.position + Vector3.right;
            }
        }
    }

    private void AimPositionWeapon()
    {
        Vector3 pivotPos = playerCharacter.weaponPivotStatic.position;

        // The angle is measured from the pivot away from the aim point, in degrees. The constant
        // offsets align the arm bones for each stance.
        float angle = Mathf.Atan2(
            (pivotPos.x - aimPoint.x),
            (pivotPos.y - aimPoint.y)) * 180 / Mathf.PI;


        if (isMovementActionReadyStance)
        {
            playerCharacter.elbow.transform.eulerAngles = new Vector3(0, 180, angle + 84f);
        }
        else
        {
            playerCharacter.elbow.transform.eulerAngles = new Vector3(0, 180, angle + 99f);
        }

        // A two-handed weapon overrides the single-arm angle set just above.
        if (isTwoHandedWeaponSelected)
        {
            playerCharacter.elbow.transform.eulerAngles = new Vector3(0, 180, angle + 90f);
            playerCharacter.leftElbow.transform.eulerAngles = new Vector3(0, 180, angle + 90f);
            playerCharacter.leftShoulder.transform.eulerAngles = new Vector3(0, 180, angle + 200f);
        }
    }

    //When player collides within the imapct trigger box (in the player prefab)
    private void ImpactTriggerEntered(Collider other)
    {
        Rigidbody hitRigidBody = other.attachedRigidbody;

        // Here is where we handle behaviours after hitting obstacles
        if (other.tag == "DivertPlayer")
        {
            DivertPlayer(other.transform.position, other.GetComponent<LaneDiverter>().divertType);
        }

        else if (other.tag == "InstantDeathTrigger" && state != PlayerStates.BOUNCING)
        {
            //Player automatically dies no matter what state
            InstantDeath();
        }
        else if (other.tag == "DamagePlayer")
        {
            TakeDamage();
            if (state != PlayerStates.DEAD)
            {
                Bounceback();
            }
        }
        else if (other.tag == "EnemyProjectile")
        {
            //Projectiles will not bounce the player back
            ProjectileImpact();
        }
        else if (hitRigidBody != null) //Hit an enemy
        {
            if (hitRigidBody.tag == "Enemy")
            {
                ImpactedEnemy(hitRigidBody.GetComponent<Enemy>());
            }
        }
    }

    private void ImpactTriggerExited(Collider other)
    {
        if (other.tag == "DivertPlayer")
        {
            isDiverting = false;
        }
    }

    //When player collides with the pickup trigger box (in the player prefab)
    private void PickupTriggerEntered(Collider other)
    {
        if (other.tag == "Nuts")
        {


            //Collect Nuts based on how many nuts exist in the collider
            CollectNuts(other.attachedRigidbody.GetComponent<Nuts>().amount);

            //Disable nuts GameObject
            other.gameObject.SetActive(false);
        }

        else if (other.tag == "Crate")
        {
            WeaponCrate crate = other.GetComponent<WeaponCrate>();
            crate.Activate(this);
        }
        else if (other.tag == "TutorialTrigger")
        {
            TutorialTrigger trigger = other.GetComponent<TutorialTrigger>();
            trigger.Activate();
        }
    }

    public void SwitchToSecondaryWeapon(int index)
    {
        LoadSecondaryWeapon(index);
        AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.switchWeapon);
    }

    public void SwitchToAnySecondaryWeapon(int index)
    {
        LoadAnySecondaryWeapon(index);
        AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.switchWeapon);
        SelectSecondaryWeapon();
    }

    public void SwitchToPrimaryWeapon(int index)
    {
        LoadPrimaryWeapon(index);
        SelectPrimaryWeapon();
    }


    private void Tumble()
    {
        state = PlayerStates.TUMBLING;
        animation.Play(ANIMATION_TUMBLE);
        rigidbody.useGravity = false;
        lerpProgress = 0;
        lerpToPos = initialPlayerPos;
        lerpFromPos = transform.position;
        lerpDuration = tumbleDuration;
    }

    private void Bounceback()
    {
        //Start the bounceback
        bounceSpeed = startingBounceSpeed;
        state = PlayerStates.BOUNCING;

        // If the hit happens mid lane change, the change is reverted. The revert is carried out by
        // the lane logic in ManualUpdate.
        if (laneChangeInProgress)
        {
            mustRevertLane = true;
        }
    }

    private void SetRunType(float crossFadeTime)
    {
        isTwoHandedWeaponSelected = false;
        if (currWeapon != null && currWeapon.IsTwoHanded)
        {
            isTwoHandedWeaponSelected = true;
        }

        if (state == PlayerStates.RUNNING)
        {
            if (!isMovementActionReadyStance)
            {
                if (isTwoHandedWeaponSelected)
                {
                    if (crossFadeTime > 0)
                    {
                        animation.CrossFade(ANIMATION_RUN_TWO_HANDED, crossFadeTime);
                    }
                    else
                    {
                        animation.Play(ANIMATION_RUN_TWO_HANDED);
                    }
                }
                else
                {
                    if (crossFadeTime > 0)
                    {
                        animation.CrossFade(ANIMATION_RUN, crossFadeTime);
                    }
                    else
                    {
                        animation.Play(ANIMATION_RUN);
                    }
                }
            }
            else
            {
                if (isTwoHandedWeaponSelected)
                {
                    animation.CrossFade(ANIMATION_RUN_CROUCH2HAND, 0.1f);
                }
                else
                {
                    animation.CrossFade(ANIMATION_RUN_CROUCH, 0.1f);
                }
            }
        }
    }

    //player forced to follow a vector in the direction of the divert
    private void DivertPlayer(Vector3 diverterPos, LaneDiverter.DivertTypes divertType)
    {
        // Diverting is cleared first so that ChangeLanes accepts the forced move. It is set again
        // at the end so that the player cannot steer until the trigger is exited.
        isDiverting = false; //Set to false so that player can move to an appropirate lane in random or force right/down

        int playerLane = ClosestLaneNumber(transform.position); //Returns the currnet lane that the player is in
        int diverterLane = ClosestLaneNumber(diverterPos); //Returns the diverter's lane that the player is in

        //If the player is in its target lane
        if (playerLane == targetLane)
        {
            if (divertType == LaneDiverter.DivertTypes.UP)
            {
                //Will move player one lane up
				ChangeLanes(true);
            }
            else if (divertType == LaneDiverter.DivertTypes.DOWN)
            {
				ChangeLanes(false);
            }
            else if (divertType == LaneDiverter.DivertTypes.RANDOM)
            {
				ChangeLanes(Random.value < 0.5f);
            }
        }
        else if (playerLane < diverterLane)//Player currently in the bottom/center lane and the diverter is up, will move player up
        {
            // targetLane is set to the diverter's lane and then stepped one lane back toward the
            // player, which leaves the player one lane short of the diverter.
            targetLane = diverterLane;
            ChangeLanes(false);
        }
        else if (playerLane > diverterLane)//Player currently in the upper/center lane and the diverter is bottom, will move player down
        {
            targetLane = diverterLane;
            ChangeLanes(true);
        }
        isDiverting = true;

    }

    public int ClosestLaneNumber(Vector3 pos)
    {
        float dist = float.PositiveInfinity;
        // If lanePositions is empty, this falls back to the middle lane. Ties keep the lower index
        // because the comparison is strict.
        int closestValue = 1;

        for (int i = 0; i < lanePositions.Length; i++)
        {
            if (Mathf.Abs(lanePositions[i].position.z - pos.z) < dist)
            {
                closestValue = i;
                dist = Mathf.Abs(lanePositions[i].position.z - pos.z);
            }
        }
        return closestValue;
    }

    public void ActivateMovementActionReadyStance()
    {
        isMovementActionReadyStance = true;
        SetRunType(0);
    }

    public void DeactivateMovementActionReadyStance()
    {
        isMovementActionReadyStance = false;
        SetRunType(0);
    }


    public void ToggleMovementActionReadyStance()
    {
        if (isMovementActionReadyStance == true)
        {
            DeactivateMovementActionReadyStance();
        }
        else
        {
            ActivateMovementActionReadyStance();
        }
    }


    private void FootstepCheck(float prevTime, float currTime)
    {
        const float RUN_ANIMATION_FRAME1 = 0.05f;
        const float RUN_ANIMATION_FRAME2 = 0.6f;

        //The || FIRST AND SECOND CONDITION IN THIS CONDITIONAL WILL PLAY AUDIO WHENEVER !!! < THE LEFT FOOT TOUCHES THE GROUND!!! >
        //The || THIRD AND FORTH CONDICTION IN THIS CONDITION WILL PLAY AUDIO WHENEVER !!< THE RIGHT FOOT TOUCHES THE GROUND >!!!
        if (((prevTime < RUN_ANIMATION_FRAME1) || (prevTime > currTime)) && (currTime >= RUN_ANIMATION_FRAME1) ||
            ((prevTime < RUN_ANIMATION_FRAME2) && ((currTime >= RUN_ANIMATION_FRAME2) || (currTime < prevTime))))
        {
            PlayFootstepAudio();
        }
    }

    //Plays audio depending on the spot that the foot is
    private void PlayFootstepAudio()
    {

        // The int overload of Random.Range excludes its upper bound, so any footstep clip can be
        // picked.
        int rand = Random.Range(0, SoundsGeneral.Instance.footsteps.Length);

        // A repeated index is shifted one place so the same step sound does not play twice in a
        // row. The shifted index stays within the array bounds; a single clip just repeats.
        if (rand == lastFootstepAudioIndex && SoundsGeneral.Instance.footsteps.Length > 1) //Same audio was selected as the last laneChangeAudio
        {
            if (rand == SoundsGeneral.Instance.footsteps.Length - 1) //rand index is at the end
            {
                rand--;
            }
            else // not last
            {
                rand++;
            }
        }

        lastFootstepAudioIndex = rand;

        footStepsAudioSource.clip = SoundsGeneral.Instance.footsteps[rand];
        footStepsAudioSource.volume = Random.Range(0.3f, 0.5f);
        if (AudioManager.Instance.IsAudioPlayable)
        {
            footStepsAudioSource.Play();
        }
    }
}
