/*
 * Builds the "PrimaryGame" scene in code and drives it with simulated touches. Load resets static
 * switches, runs the caller's setup, then answers the engine's request for "PrimaryGame" by
 * calling Place. Place creates the scene's objects under inactive roots, wires the components to
 * each other, and switches the listed roots on at the end. Running then waits until the player is
 * grounded with the HUD camera on. The gesture helpers feed Input.SetTouches one touch phase per
 * Host.RunFrame, giving each gesture a new finger id. Spawn, IsDead and Lane let tests place
 * objects and read the player's state.
 */
using System;
using UnityEngine;

/// <summary>
/// The "PrimaryGame" scene placed in code, with blank placeholders for art and sound, and the player's touches on it.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Simulated frame length of 1/30 s (about 0.0333 s), so 30 calls to Host.RunFrame(Frame)
	/// advance one second. Load and every gesture helper below step time by this amount.
	/// </summary>
	public const float Frame = 1f / 30f;
	/// <summary>
	/// Spacing in z between neighbouring lanes. Place multiplies it by (i - 1), which gives z -5, 0
	/// and 5.
	/// </summary>
	public const float LaneGap = 5f;

	/// <summary>
	/// Filled in by Place so tests can reach the placed components. A GameScene built with the
	/// default constructor leaves all of these null.
	/// </summary>
	public PrimaryController primary;
	public PlayerController player;
	public CharacterController body;
	public InputManager input;
	public LevelBuilder levelBuilder;
	public EnemyManager enemies;
	public NutsManager nuts;
	public GameStats stats;
	public UIController ui;
	public PowerupMenu powerupMenu;
	public PowerupItemButton crateBtn;
	public PowerupItemButton beatBtn;
	public PowerupItemButton reviveBtn;
	public DaBeat daBeat;
	public SpawnCrate spawnCrate;
	public TutorialHandler tutorialHandler;
	public DayNightLightManager dayNight;
	public RobotSign robotSign;
	public Camera followCam;
	public Camera uiCamera;
	public Camera transitionCam;
	public GameObject rvDrive;
	public GameObject rvPickup;
	/// <summary>
	/// Three lanes, index 0 to 2 from bottom to top. The player controller and the enemy manager
	/// are handed this same array, and Spawn reads its z values.
	/// </summary>
	public Transform[] lanes;
	public Transform secondaryFireButton;
	public Transform powerupButton;
	public Transform pauseButton;
	public Material laneMaterial;

	/// <summary>
	/// Creates a named object at a world position. Without a parent it starts inactive, so its
	/// components can be wired before the loop at the end of Place switches it on. With a parent it
	/// is attached and follows that parent. The position is set after parenting, so it is a world
	/// position, not an offset from the parent.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
		}
		else
		{
			go.transform.parent = parent;
		}
		go.transform.position = position;
		return go;
	}

	static GameObject Make(string name, Transform parent)
	{
		// Puts the new object on its parent's position, or at the origin when there is no parent;
		// in that case it also starts inactive.
		return Make(name, parent, parent == null ? Vector3.zero : parent.position);
	}

	/// <summary>
	/// Makes the object as Make does and returns the component of type T added to it.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Returns the GameObject, not the ParticleSystem. Fields typed ParticleSystem call
	/// GetComponent&lt;ParticleSystem&gt;() on the result.
	/// </summary>
	static GameObject Particles(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	/// <summary>
	/// Adds one empty clip of the given length per name to a new Animation, each stored under its
	/// own name so it can be found by that name.
	/// </summary>
	static Animation Clips(GameObject go, float length, params string[] names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string clip in names)
		{
			anim.AddClip(new AnimationClip(clip, length), clip);
		}
		return anim;
	}

	static AudioClip[] Sounds(string name)
	{
		// Two 0.2 s variants named name + "1" and name + "2", e.g. "jump1" and "jump2", for fields
		// that hold arrays of clips.
		return new[] { new AudioClip(name + "1", 0.2f), new AudioClip(name + "2", 0.2f) };
	}

	static Material Mat(string name)
	{
		// A material on the "Diffuse" shader that carries only a name, for fields that need some
		// material.
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		return m;
	}

	/// <summary>
	/// A touch target: an object on the given layer and tag with a 1.5 x 1.5 x 0.2 box collider,
	/// flat in z, placed in world space.
	/// </summary>
	static GameObject Box(string name, Transform parent, Vector3 position, int layer, string tag = "Untagged")
	{
		GameObject go = Make(name, parent, position);
		go.layer = layer;
		go.tag = tag;
		go.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.2f);
		return go;
	}

	static MenuButton Button(string name, Transform parent, Vector3 position, int layer)
	{
		// Callers pass layer 16, the only layer in the MenuButtonManager's raycast mask, so these
		// buttons are the ones it can hit.
		return Box(name, parent, position, layer).AddComponent<MenuButton>();
	}

	static tk2dTextMesh Text(string name, Transform parent)
	{
		// A text mesh on its own child object at the parent's position.
		return Add<tk2dTextMesh>(name, parent);
	}

	/// <summary>
	/// A fresh start (no save), with the run's static switches as a new process has them.
	/// </summary>
	public static void Fresh()
	{
		// Play.Fresh runs first. Then the static switches are set back to their start values:
		// manual updates on, input manager updates on, plain non-magnetic nuts, and the default
		// rank multiplier. Statics keep their values between scenes otherwise.
		Play.Fresh();
		PrimaryController.playAllManualUpdates = true;
		PrimaryController.runInputManagerUpdates = true;
		NutsManager.areDiamonds = false;
		NutsManager.areMagnetic = false;
		RankPointManager.currentRankMultiplier = RankPointManager.defaultRankMultiplier;
	}

	/// <summary>
	/// A fresh start (no save) with the "PrimaryGame" scene loaded as the menus load it and started; the setup
	/// before the load (save data, gear) runs first.
	/// </summary>
	public static GameScene Load(Action beforeLoad = null)
	{
		// The reset comes before the caller's setup, so save data and gear written by beforeLoad
		// are not wiped and are already in place when the placed objects start.
		Fresh();
		if (beforeLoad != null)
		{
			beforeLoad();
		}
		GameScene scene = null;
		// The scene is built inside the load-request handler, so Place runs at the moment the
		// engine asks for "PrimaryGame". Other scene names are ignored. If that name is never
		// requested, scene stays null and null is returned.
		Application.LevelLoadRequested += (name, additive) =>
		{
			if (name == "PrimaryGame")
			{
				scene = Place();
			}
		};
		Application.LoadLevel("PrimaryGame");
		// Two frames pass after the request before the scene is returned. Callers that need the
		// run under way use Running or UntilRunning.
		Host.RunFrame(Frame);
		Host.RunFrame(Frame);
		return scene;
	}

	/// <summary>
	/// A player past the first playthrough and the tutorial.
	/// </summary>
	public static void Veteran()
	{
		// Writes straight to the save: one finished playthrough and the gameplay tutorial marked
		// done. Call it from a beforeLoad action so it runs after the reset in Load.
		SaveData.IncPlaythroughCount();
		SaveData.SetGameplayTutorialComplete();
	}

	/// <summary>
	/// Rents that gear (bought now) and selects it, as the store does.
	/// </summary>
	public static void Gear(InventoryItemTypes type)
	{
		// Looks the item up by type in the global inventory, earns one unit, then activates it, so
		// the item holds a quantity when it is selected.
		InventoryItem item = GlobalStorage.Instance.InventoryMaster.GetItemByType(type);
		item.Earn(1);
		item.Activate();
	}

	/// <summary>
	/// A level prefab fetched from its pool by the level builder, that far ahead of the player in that lane, as a
	/// crate drop is.
	/// </summary>
	public GameObject Spawn(string prefab, float ahead, int lane, float height = 0f)
	{
		// x is measured from the player's current x, y is the given height and z is the chosen
		// lane's z. For example, with the player at x 100, ahead 30 and lane 2, the object goes to
		// (130, 0, 5). Lane must be 0, 1 or 2, or the array index throws.
		Vector3 at = new Vector3(player.transform.position.x + ahead, height, lanes[lane].position.z);
		return levelBuilder.ManuallyAddDynamicObjectToRecentChunk(prefab, at, Vector3.zero, Vector3.one);
	}

	public bool IsDead
	{
		// True exactly when the death screen object is itself active. This reads only the UI, not
		// the player controller.
		get { return ui.deathScreen.activeSelf; }
	}

	/// <summary>
	/// Loads the scene and runs until the RV has dropped the player into the middle lane and the run is on.
	/// </summary>
	public static GameScene Running(Action beforeLoad = null)
	{
		GameScene scene = Load(beforeLoad);
		scene.UntilRunning();
		return scene;
	}

	public void UntilRunning()
	{
		// Polls for up to 12 s of play until all three hold at once: manual updates are on, the
		// HUD camera is enabled, and the player's character controller is grounded. If Play.Until
		// gives false, the method throws instead of returning.
		if (!Play.Until(() => PrimaryController.playAllManualUpdates && uiCamera.enabled && body.isGrounded, 12f))
		{
			throw new InvalidOperationException("the run did not start");
		}
	}

	/// <summary>
	/// Places the scene's objects (what the jobs touch) and activates them.
	/// </summary>
	public static GameScene Place()
	{
		GameScene s = new GameScene();
		// The shared WeaponManager is emptied before anything is placed, so weapons it already
		// holds do not carry into this scene.
		WeaponManager.Instance.Empty();

		// Sounds and music, as the menus leave them.
		SoundsGeneral sounds = Add<SoundsGeneral>("SoundsGeneral", null);
		sounds.jumping = Sounds("jump");
		sounds.landing = Sounds("land");
		sounds.footsteps = Sounds("step");
		sounds.laneChange = new AudioClip("lane", 0.2f);
		sounds.singleNut = Sounds("nut");
		sounds.multiNut = Sounds("nuts");
		sounds.switchWeapon = Sounds("switch");
		sounds.robotDeath = Sounds("robotDeath");
		sounds.openCrate = Sounds("crate");
		sounds.explosion = Sounds("boom");
		sounds.revealWeapon = new AudioClip("reveal", 0.2f);
		sounds.levelUp = new AudioClip("levelUp", 0.5f);
		sounds.playerHurt = new AudioClip("hurt", 0.2f);
		sounds.playerDeath = new AudioClip("death", 0.5f);
		sounds.groundPoundExplosion = new AudioClip("pound", 0.3f);
		sounds.barrelExplode = new AudioClip("barrel", 0.3f);
		sounds.introTruckDrive = new AudioClip("truck", 3f);
		sounds.introGlassSmash = new AudioClip("glass", 0.5f);
		sounds.outOfAmmo = new AudioClip("empty", 0.2f);
		sounds.laserbotFire = new AudioClip("laser", 0.5f);
		MenuSounds menuSounds = Add<MenuSounds>("MenuSounds", null);
		menuSounds.pressButton = new AudioClip("press", 0.1f);
		// The music player's AudioSource is added to the same object before the MusicPlayer
		// component itself.
		GameObject music = Make("_MusicPlayer", null);
		music.AddComponent<AudioSource>();
		MusicPlayer musicPlayer = music.AddComponent<MusicPlayer>();
		musicPlayer.titleTrack = new AudioClip("title", 60f);
		musicPlayer.menuTracks = new[] { new AudioClip("menu", 60f) };
		musicPlayer.radioNoises = new[] { new AudioClip("radio", 1f) };
		musicPlayer.farmlandsTracks = new[] { new AudioClip("farmlands", 60f) };
		musicPlayer.oilfieldsTracks = new[] { new AudioClip("oilfields", 60f) };
		musicPlayer.daBeat = new AudioClip("daBeat", 10f);

		// Lanes: 0 bottom (z -5), 1 middle, 2 up.
		GameObject laneRoot = Make("Lanes", null);
		s.lanes = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// Each lane is a child of the Lanes root at x 0, y 0 and z (i - 1) * 5, so lane 1 sits
			// at z 0 and lane 2 at z 5.
			s.lanes[i] = Make("Lane" + i, laneRoot.transform, new Vector3(0f, 0f, (i - 1) * LaneGap)).transform;
		}

		// Cameras: the follow camera looks down +z at the lanes, the HUD camera is orthographic far off to the side.
		s.followCam = Add<Camera>("FollowCam", null);
		s.followCam.transform.position = new Vector3(10f, 5f, -25f);
		s.uiCamera = Add<Camera>("UICamera", null);
		// The HUD camera sits 1000 units along x, away from the lanes around the origin. With
		// orthographic size 5 it shows 10 world units of height, and HUD targets are placed 10
		// units in front of it in z.
		s.uiCamera.transform.position = new Vector3(1000f, 0f, -10f);
		s.uiCamera.orthographic = true;
		s.uiCamera.orthographicSize = 5f;
		s.transitionCam = Add<Camera>("TransitionCam", null);
		// The transition and death cameras start disabled. GameScene keeps no field for the death
		// camera; the player controller gets the only reference to it made here.
		s.transitionCam.enabled = false;
		Camera deathCam = Add<Camera>("DeathCam", null);
		deathCam.enabled = false;
		Transform hud = s.uiCamera.transform;

		// HUD buttons (read by InputManager through the HUD camera) and HUD text.
		s.pauseButton = Box("PauseButton", hud, hud.position + new Vector3(-8f, 4f, 10f), 5).transform;
		s.powerupButton = Box("PowerupButton", hud, hud.position + new Vector3(-6f, 4f, 10f), 5, "PowerupButton").transform;
		GameObject secondary = Box("SecondaryFireButton", hud, hud.position + new Vector3(7f, -3.5f, 10f), 15);
		s.secondaryFireButton = secondary.transform;
		MenuButtonManager buttons = Add<MenuButtonManager>("MenuButtonManager", hud);
		buttons.menuButtonCamera = s.uiCamera;
		// 1 << 16 = 65536 selects layer 16 alone. The MenuButtonManager therefore hits the Button
		// objects and not the pause, power-up or secondary fire boxes on layers 5 and 15.
		buttons.raycastLayerMask = 1 << 16;

		GameObject uiGo = Make("UIController", hud);
		s.ui = uiGo.AddComponent<UIController>();
		s.ui.uiCamera = s.uiCamera;
		s.ui.nutCountTextMesh = Text("NutCount", hud);
		s.ui.levelTextMesh = Text("LevelText", hud);
		LevelBarFanfare bar = Add<LevelBarFanfare>("LevelBar", hud);
		bar.chainKillText = Make("ChainKill", bar.transform).transform;
		bar.lvlContainer = Make("LvlContainer", bar.transform).transform;
		bar.levelBarContents = Make("Contents", bar.transform).transform;
		bar.customProgressBarMat = Mat("progress");
		s.ui.levelBarFanfare = bar;
		// The secondary fire button is also the weapon icon: its renderer and the ammo count text
		// live on the same object as the touch target.
		s.ui.secondaryWeaponGraphic = secondary.AddComponent<MeshRenderer>();
		s.ui.secondaryWeaponGraphic.sharedMaterial = Mat("secondaryIcon");
		s.ui.secondaryAmmoCountTextMesh = Text("AmmoCount", secondary.transform);
		s.ui.pauseScreen = Make("PauseScreen", hud);
		s.ui.resumeBtn = Button("Resume", s.ui.pauseScreen.transform, hud.position + new Vector3(0f, 1f, 10f), 16);
		s.ui.quitBtn = Button("Quit", s.ui.pauseScreen.transform, hud.position + new Vector3(0f, -1f, 10f), 16);
		s.ui.deathScreen = Make("DeathScreen", hud);
		// The PauseButton component is added only once the UIController exists, and points at it.
		s.pauseButton.gameObject.AddComponent<PauseButton>().uiController = s.ui;

		// The power-up popup with its mini bank.
		GameObject menuGo = Make("PowerupMenu", hud);
		s.powerupMenu = menuGo.AddComponent<PowerupMenu>();
		s.ui.powerupMenu = s.powerupMenu;
		s.powerupMenu.uiController = s.ui;
		s.powerupMenu.closeBtn = Button("Close", menuGo.transform, hud.position + new Vector3(6f, 3f, 10f), 16);
		s.powerupMenu.powerupPopupContainer = Make("PowerupPopup", menuGo.transform);
		s.powerupMenu.revivePopupContainer = Make("RevivePopup", menuGo.transform);
		s.powerupMenu.timeRemainingRevive = Text("TimeRemaining", s.powerupMenu.revivePopupContainer.transform);
		// Crate and beat buttons go into the power-up popup at x -3 and +3 from the HUD camera.
		// The revive button goes into the revive popup and is kept apart from powerupBtns.
		s.crateBtn = PowerupButton(InventoryItemTypes.CrateDelivery, s.powerupMenu.powerupPopupContainer.transform, hud.position + new Vector3(-3f, 0f, 10f));
		s.beatBtn = PowerupButton(InventoryItemTypes.DaBeat, s.powerupMenu.powerupPopupContainer.transform, hud.position + new Vector3(3f, 0f, 10f));
		s.reviveBtn = PowerupButton(InventoryItemTypes.Revive, s.powerupMenu.revivePopupContainer.transform, hud.position + new Vector3(0f, -2f, 10f));
		s.powerupMenu.powerupBtns = new[] { s.crateBtn, s.beatBtn };
		s.powerupMenu.revivePowerupBtn = s.reviveBtn;
		// The mini bank sits 20 units to the right of the HUD camera, and its close button is 3
		// units above it.
		s.powerupMenu.miniBankContainer = Make("MiniBank", menuGo.transform, hud.position + new Vector3(20f, 0f, 10f));
		s.powerupMenu.miniBankCloseBtn = Button("BankClose", s.powerupMenu.miniBankContainer.transform, hud.position + new Vector3(20f, 3f, 10f), 16);
		s.powerupMenu.bankView = Add<BankView>("BankView", s.powerupMenu.miniBankContainer.transform);
		// The bank view gets an empty purchase button array rather than null.
		s.powerupMenu.bankView.purchaseBtns = new PurchaseBtn[0];
		s.powerupMenu.background = Make("Background", menuGo.transform);
		s.powerupMenu.topMiniCurrencyBar = Add<TopMiniCurrencyBar>("TopBar", menuGo.transform);
		s.powerupMenu.topMiniCurrencyBar.hardCurrency = Text("Bonds", s.powerupMenu.topMiniCurrencyBar.transform);

		// The player, its character and its trigger boxes.
		GameObject playerGo = Make("Player", null);
		playerGo.layer = 9;
		playerGo.tag = "Player";
		// Eleven empty 1 s clips, one for each listed name.
		Clips(playerGo, 1f, "jump_midair", "slide_entry", "walk", "walk_shotgun", "slide_loop", "groundpound", "death_knockback", "death_ground", "walk_crouch", "walk_crouch2hand", "tumble");
		s.body = playerGo.AddComponent<CharacterController>();
		// A capsule of height 2 and radius 0.5 centred 1 unit up, so it spans y 0 to 2 above the
		// player's position. UntilRunning's grounded check reads this controller.
		s.body.center = new Vector3(0f, 1f, 0f);
		s.body.height = 2f;
		s.body.radius = 0.5f;
		// A kinematic Rigidbody lets the trigger boxes below report contacts without physics
		// moving the player.
		playerGo.AddComponent<Rigidbody>().isKinematic = true;
		PlayerController pc = playerGo.AddComponent<PlayerController>();
		s.player = pc;
		pc.characterController = s.body;
		GameObject impact = Make("ImpactBox", playerGo.transform);
		impact.layer = 9;
		BoxCollider impactBox = impact.AddComponent<BoxCollider>();
		impactBox.isTrigger = true;
		// The impact trigger is 1 x 1.6 x 1 around y 1, so it spans y 0.2 to 1.8.
		impactBox.center = new Vector3(0f, 1f, 0f);
		impactBox.size = new Vector3(1f, 1.6f, 1f);
		pc.impactBoxCollider = impactBox;
		pc.impactTriggerHandler = impact.AddComponent<TriggerEventController>();
		pc.groundpoundImpactSizeY = 4f;
		GameObject pickup = Make("PickupBox", playerGo.transform);
		pickup.layer = 9;
		BoxCollider pickupBox = pickup.AddComponent<BoxCollider>();
		pickupBox.isTrigger = true;
		pickupBox.center = new Vector3(0f, 1f, 0f);
		// The pickup trigger is 2 units on each side, larger than the impact box along every axis.
		pickupBox.size = new Vector3(2f, 2f, 2f);
		pc.pickupTriggerHandler = pickup.AddComponent<TriggerEventController>();
		GameObject character = Make("Character", playerGo.transform);
		PlayerCharacter pch = character.AddComponent<PlayerCharacter>();
		pch.playerController = pc;
		pch.characterRenderer = character.AddComponent<MeshRenderer>();
		pch.characterRenderer.materials = new[] { Mat("torso"), Mat("legs") };
		// Make sets world positions, so these bone positions read as offsets only because the
		// player sits at the origin during Place. Hand and LeftHand hang under their elbows rather
		// than under the character.
		pch.elbow = Make("Elbow", character.transform, new Vector3(0f, 1.4f, 0f)).transform;
		pch.leftElbow = Make("LeftElbow", character.transform, new Vector3(0f, 1.4f, 0f)).transform;
		pch.leftShoulder = Make("LeftShoulder", character.transform, new Vector3(0f, 1.5f, 0f)).transform;
		pch.weaponAttachBone = Make("Hand", pch.elbow, new Vector3(0.5f, 1.2f, 0f)).transform;
		pch.weaponLeftHandAttachBone = Make("LeftHand", pch.leftElbow, new Vector3(0.5f, 1.2f, 0f)).transform;
		pch.headAttachBone = Make("Head", character.transform, new Vector3(0f, 1.9f, 0f)).transform;
		pch.torsoAttachBone = Make("Torso", character.transform, new Vector3(0f, 1.3f, 0f)).transform;
		pch.weaponPivotStatic = Make("WeaponPivot", character.transform, new Vector3(0.3f, 1.2f, 0f)).transform;
		pc.playerCharacter = pch;
		AmmoBar ammo = Add<AmmoBar>("AmmoBar", playerGo.transform);
		ammo.hider = Make("Hider", ammo.transform).transform;
		pc.ammoBar = ammo;
		// The player shares the HUD's secondary fire button, the cameras and the lane array with
		// the rest of the scene.
		pc.secondaryFireButton = s.secondaryFireButton;
		pc.followCam = s.followCam;
		pc.uiCamera = s.uiCamera;
		pc.deathTransitionCam = deathCam;
		pc.lanePositions = s.lanes;
		// The PlayerEffects root has no parent, so these emitters do not follow the player.
		// SlideKick and BoomBox are children of the player and do follow it.
		GameObject effects = Make("PlayerEffects", null);
		pc.jumpParticleEmitter = Particles("JumpDust", effects.transform);
		pc.jumpParticleEmitter_majortom = Particles("JumpDustMajorTom", effects.transform);
		pc.laneChangeParticle = Particles("LaneChange", effects.transform);
		pc.groundpoundParticles = Particles("GroundPound", effects.transform);
		pc.slidekickParticles = Particles("SlideKick", playerGo.transform).GetComponent<ParticleSystem>();
		pc.boomBoxObj = Make("BoomBox", playerGo.transform);
		pc.driveDuration = 3f;
		pc.tumbleDuration = 1f;

		// The RV that drives the player in, and the one that picks the player up after death.
		s.rvDrive = Make("RV", null, new Vector3(-40f, 0f, 0f));
		s.rvDrive.tag = "RVObj";
		RVDrive drive = s.rvDrive.AddComponent<RVDrive>();
		drive.stopTarget = Make("RVStop", null, new Vector3(0f, 0f, 0f)).transform;
		drive.dustParticles = Particles("Dust", s.rvDrive.transform).GetComponent<ParticleSystem>();
		drive.glassParticles = Make("Glass", s.rvDrive.transform);
		// The glass effect gets a ShurikenCluster with an empty array of systems rather than null.
		drive.glassParticles.AddComponent<ShurikenCluster>().particleSystems = new ParticleSystem[0];
		drive.wheelsSpin = new[] { Make("Wheel", s.rvDrive.transform).transform };
		drive.rvFadeIn = s.rvDrive.AddComponent<RVFadeIn>();
		drive.rvFadeIn.mat1 = Mat("rv1");
		drive.rvFadeIn.mat2 = Mat("rv2");
		// The pickup RV is at the origin and is handed to PrimaryController as its RVInstance
		// further down.
		s.rvPickup = Make("RVPickup", null);
		RVDeathPickup pickupRv = s.rvPickup.AddComponent<RVDeathPickup>();
		pickupRv.dustParticles = Particles("Dust", s.rvPickup.transform).GetComponent<ParticleSystem>();
		pickupRv.rvStop = new AudioClip("rvStop", 0.5f);

		// Managers.
		GameObject managers = Make("Managers", null);
		// The managers share one root. Each is wired to the player, lanes and UI made above, so
		// this section must come after them.
		s.enemies = Add<EnemyManager>("EnemyManager", managers.transform);
		s.enemies.lanePositions = s.lanes;
		s.enemies.playerController = pc;
		s.nuts = Add<NutsManager>("NutsManager", managers.transform);
		s.stats = Add<GameStats>("GameStats", managers.transform);
		s.stats.uiController = s.ui;
		s.input = Add<InputManager>("InputManager", managers.transform);
		s.input.playerController = pc;
		s.input.uiCamera = s.uiCamera;
		// 0.1 s is three frames of 1/30 s. Tap's Began and Ended touches are one frame apart.
		s.input.maxTimeDownToJump = 0.1f;
		s.tutorialHandler = Add<TutorialHandler>("TutorialHandler", managers.transform);
		// The tutorial handler gets no tutorial objects, and its finger object gets an Animation
		// with no clips.
		s.tutorialHandler.tutorialGOs = new GameObject[0];
		s.tutorialHandler.animatedFinger = Make("Finger", s.tutorialHandler.transform);
		s.tutorialHandler.animatedFinger.AddComponent<Animation>();

		GameObject lightGo = Make("DayNightLight", managers.transform);
		// Four 3 s clips, one for each light transition name.
		Clips(lightGo, 3f, "DayToNight", "NightToDay", "FarmlandsToOilfields", "OilfieldsToFarmlands");
		Light light = lightGo.AddComponent<Light>();
		s.dayNight = lightGo.AddComponent<DayNightLightManager>();
		s.dayNight.skyboxMat = Mat("skybox");

		s.levelBuilder = Add<LevelBuilder>("LevelBuilder", managers.transform);
		LevelBuilder lb = s.levelBuilder;
		lb.poolsContainer = Make("Pools", null);
		// The pool containers have no parent and so start inactive. They are switched on here
		// because the final loop does not include them.
		lb.poolsContainer.SetActive(true);
		lb.enemyPoolContainer = Make("EnemyPools", null);
		lb.enemyPoolContainer.SetActive(true);
		lb.enemyManager = s.enemies;
		lb.nutsManager = s.nuts;
		s.laneMaterial = Mat("lanes");
		lb.laneMaterial = s.laneMaterial;
		lb.oilfieldsSkyMat = Mat("oilSky");
		lb.farmlandsSkyMat = Mat("farmSky");
		// The level builder gets the Light from the day-night object, so the builder and the light
		// manager work on one light.
		lb.directionalLight = light;
		lb.dayNightLightManager = s.dayNight;
		lb.laneDifferentiatorContainer = Make("LaneLines", managers.transform).transform;
		GameObject signRoot = Make("RobotSignRoot", managers.transform);
		GameObject signGo = Make("RobotSign", signRoot.transform);
		BoxCollider signBox = signGo.AddComponent<BoxCollider>();
		signBox.isTrigger = true;
		signBox.center = new Vector3(0f, 1f, 0f);
		// The sign object sits at the origin, so this 16-unit-deep trigger spans z -8 to 8 and
		// covers the lanes at -5, 0 and 5.
		signBox.size = new Vector3(1f, 2f, 16f);
		s.robotSign = signGo.AddComponent<RobotSign>();
		s.robotSign.sign = Make("Sign", signGo.transform).transform;
		lb.robotSign = s.robotSign;

		// The power-ups' own objects.
		s.spawnCrate = Add<SpawnCrate>("SpawnCrate", managers.transform);
		// The crate logic gets the player transform, the player controller and the level builder,
		// the same builder that Spawn calls.
		s.spawnCrate.avatar = playerGo.transform;
		s.spawnCrate.playerController = pc;
		s.spawnCrate.levelBuilder = lb;
		s.powerupMenu.spawnCrateLogic = s.spawnCrate;
		GameObject beatGo = Make("DaBeat", null);
		s.daBeat = beatGo.AddComponent<DaBeat>();
		s.daBeat.enemyManager = s.enemies;
		// DaBeat shares the player's BoomBox object set above, and its pulse particles hang under
		// the DaBeat object.
		s.daBeat.boomboxObj = pc.boomBoxObj;
		s.daBeat.pulseEffect = Particles("Pulse", beatGo.transform).GetComponent<ParticleSystem>();
		s.powerupMenu.daBeatLogic = s.daBeat;

		GameObject primaryGo = Make("PrimaryController", null);
		PrimaryController primary = primaryGo.AddComponent<PrimaryController>();
		s.primary = primary;
		primary.levelBuilder = lb;
		primary.enemyManager = s.enemies;
		primary.nutsManager = s.nuts;
		primary.playerController = pc;
		primary.inputManager = s.input;
		primary.tutorialHandler = s.tutorialHandler;
		primary.gameStats = s.stats;
		primary.uiController = s.ui;
		// PrimaryController gets the transition camera's GameObject and the pickup RV, not the
		// drive-in RV.
		primary.transitionCam = s.transitionCam.gameObject;
		primary.RVInstance = s.rvPickup;
		primary.loadingMessage = Make("Loading", hud);
		// The input manager and UI controller point back to PrimaryController, closing the loop
		// with its references to them.
		s.input.primaryController = primary;
		s.ui.primaryController = primary;

		// Switches the listed roots on in this order once all wiring is done. Objects made under
		// them become active in the hierarchy along with them.
		foreach (GameObject root in new[] { sounds.gameObject, menuSounds.gameObject, music, laneRoot, s.followCam.gameObject, s.uiCamera.gameObject, s.transitionCam.gameObject, deathCam.gameObject, effects, playerGo, s.rvDrive, drive.stopTarget.gameObject, s.rvPickup, managers, primaryGo })
		{
			root.SetActive(true);
		}
		return s;
	}

	static PowerupItemButton PowerupButton(InventoryItemTypes type, Transform parent, Vector3 position)
	{
		// A layer-16 MenuButton named after the item type (CrateDelivery gives
		// "CrateDeliveryBuy"), with a PowerupItemButton on the same object and icon and cost text
		// children.
		MenuButton buy = Button(type + "Buy", parent, position, 16);
		PowerupItemButton btn = buy.gameObject.AddComponent<PowerupItemButton>();
		btn.type = type;
		btn.buyButton = buy;
		btn.icon = Add<tk2dSprite>("Icon", buy.transform);
		btn.costTextMesh = Text("Cost", buy.transform);
		return btn;
	}

	// ---- the player's touches ----

	int nextFinger = 1;

	/// <summary>
	/// Finger ids start at 1 and each gesture takes the next one, so a new touch never reuses a
	/// lifted finger's id. LeftPoint is a quarter across and half up: (240, 320) on a 960 x 640
	/// screen.
	/// </summary>
	public Vector2 LeftPoint
	{
		get { return new Vector2(Screen.width * 0.25f, Screen.height * 0.5f); }
	}

	public Vector2 RightPoint
	{
		// Three quarters across and 60% up: (720, 384) on a 960 x 640 screen.
		get { return new Vector2(Screen.width * 0.75f, Screen.height * 0.6f); }
	}

	public Vector2 ScreenOf(Transform hudObject)
	{
		// Projects a HUD object's world position through the HUD camera and drops the depth,
		// giving the pixel a touch must land on.
		Vector3 p = uiCamera.WorldToScreenPoint(hudObject.position);
		return new Vector2(p.x, p.y);
	}

	/// <summary>A finger on the left half that moves fast up (or down) and lifts: a lane change.</summary>
	public void SwipeVertical(bool up)
	{
		int f = nextFinger++;
		// Four frames: Began at LeftPoint, Moved by dy within one frame, Ended at the moved point,
		// then a frame with no touches. On a 640-pixel-high screen, dy is 192 pixels in 1/30 s.
		float dy = (up ? 1f : -1f) * Screen.height * 0.3f;
		Input.SetTouches(new Touch(f, LeftPoint, TouchPhase.Began));
		Host.RunFrame(Frame);
		Input.SetTouches(new Touch(f, LeftPoint + new Vector2(0f, dy), TouchPhase.Moved, new Vector2(0f, dy), Frame));
		Host.RunFrame(Frame);
		Input.SetTouches(new Touch(f, LeftPoint + new Vector2(0f, dy), TouchPhase.Ended, Vector2.zero, Frame));
		Host.RunFrame(Frame);
		// Clearing the touches leaves a frame with no finger down, so the next gesture starts from
		// nothing held.
		Input.SetTouches();
		Host.RunFrame(Frame);
	}

	/// <summary>A finger on the left half that moves fast right and lifts: a slide kick.</summary>
	public void SwipeRight()
	{
		int f = nextFinger++;
		// dx is a fifth of the width, 192 pixels on a 960-wide screen, covered in one frame. The
		// four frames follow the same order as SwipeVertical.
		float dx = Screen.width * 0.2f;
		Input.SetTouches(new Touch(f, LeftPoint, TouchPhase.Began));
		Host.RunFrame(Frame);
		Input.SetTouches(new Touch(f, LeftPoint + new Vector2(dx, 0f), TouchPhase.Moved, new Vector2(dx, 0f), Frame));
		Host.RunFrame(Frame);
		Input.SetTouches(new Touch(f, LeftPoint + new Vector2(dx, 0f), TouchPhase.Ended, Vector2.zero, Frame));
		Host.RunFrame(Frame);
		Input.SetTouches();
		Host.RunFrame(Frame);
	}

	/// <summary>A still finger on the left half, lifted after a frame: a tap (a jump).</summary>
	public void Tap()
	{
		Tap(LeftPoint);
	}

	/// <summary>A still finger at that screen point, lifted after a frame.</summary>
	public void Tap(Vector2 point)
	{
		int f = nextFinger++;
		// Three frames: Began and Ended at the same point with no movement between them, then a
		// frame with no touches.
		Input.SetTouches(new Touch(f, point, TouchPhase.Began));
		Host.RunFrame(Frame);
		Input.SetTouches(new Touch(f, point, TouchPhase.Ended));
		Host.RunFrame(Frame);
		Input.SetTouches();
		Host.RunFrame(Frame);
	}

	/// <summary>A finger held still at that screen point for the given seconds, then lifted.</summary>
	public void Hold(Vector2 point, float seconds)
	{
		int f = nextFinger++;
		Input.SetTouches(new Touch(f, point, TouchPhase.Began));
		Host.RunFrame(Frame);
		// One Stationary frame per further Frame while t is below seconds. For 0.25 s, t runs from
		// 1/30 to 7/30, giving 7 Stationary frames after the Began frame, 8 frames down in all.
		// With seconds at or below Frame there is no Stationary frame.
		for (float t = Frame; t < seconds; t += Frame)
		{
			Input.SetTouches(new Touch(f, point, TouchPhase.Stationary));
			Host.RunFrame(Frame);
		}
		Input.SetTouches(new Touch(f, point, TouchPhase.Ended));
		Host.RunFrame(Frame);
		Input.SetTouches();
		Host.RunFrame(Frame);
	}

	/// <summary>A finger held on the secondary fire button until the condition holds (at most the given seconds), then lifted.</summary>
	public bool HoldSecondary(Func<bool> until, float seconds)
	{
		int f = nextFinger++;
		Vector2 point = ScreenOf(secondaryFireButton);
		Input.SetTouches(new Touch(f, point, TouchPhase.Began));
		Host.RunFrame(Frame);
		// The predicate sets the Stationary touch each time Play.Until calls it, so the finger
		// stays on the button as long as Play.Until polls. The finger is lifted whether or not the
		// condition was met, and held reports which.
		bool held = Play.Until(() =>
		{
			Input.SetTouches(new Touch(f, point, TouchPhase.Stationary));
			return until();
		}, seconds);
		Input.SetTouches(new Touch(f, point, TouchPhase.Ended));
		Host.RunFrame(Frame);
		Input.SetTouches();
		Host.RunFrame(Frame);
		return held;
	}

	/// <summary>A tap on a HUD button, read by the MenuButtonManager through the HUD camera.</summary>
	public void Click(Component button)
	{
		// Uses Tap(Vector2) at the point ScreenOf projects, so it takes the same three frames as a
		// tap.
		Tap(ScreenOf(button.transform));
	}

	public int Lane
	{
		// Asks the player controller for the lane closest to the player's current position.
		get { return player.ClosestLaneNumber(player.transform.position); }
	}
}
