using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The "Menus" scene placed in code, as far as the menu and store jobs touch it: PrimaryMenu with its pages
/// (Engagement, Stats, Store), the rank and currency strip, the 3D environment with the menu avatar, and the
/// cameras. Art is blank placeholders. Every MenuButton gets its own spot on the UI camera's screen, so a click
/// there (Play.Click) reaches it through MenuButtonManager. Place() builds it all inactive, lets the caller add or
/// change parts, then activates it, as a scene load does.
/// </summary>
public class MenusScene
{
	public Camera MenuCam;
	public MenuButtonManager ButtonManager;
	public Camera Camera3D;
	public MenuEnvironmentController Environment;
	public MenuPlayerCharacter MenuPlayer;
	public PrimaryMenu PrimaryMenu;
	public RankCurrencyDisplay RankCurrencyDisplay;
	public EngagementScreen EngagementScreen;
	public DayEngagementItem[] Days;
	public StatsPage StatsPage;
	public StatsPageFanfare Fanfare;
	public RobotStatsBar[] RobotBars;
	public StorePage StorePage;
	public ListController ListController;
	public BankView BankView;
	public StoreFocusItem StoreFocusItem;
	public PlayerCharacter StorePlayer;

	private int spots;

	/// <summary>Places the scene; beforeActivate sees it built but not yet awake.</summary>
	public static MenusScene Place(Action<MenusScene> beforeActivate = null)
	{
		MenusScene s = new MenusScene();
		s.Build();
		if (beforeActivate != null)
		{
			beforeActivate(s);
		}
		s.MenuCam.gameObject.SetActive(true);
		s.Environment.gameObject.SetActive(true);
		s.PrimaryMenu.gameObject.SetActive(true);
		return s;
	}

	private void Build()
	{
		GameObject cam = Root("MenuCam");
		MenuCam = cam.AddComponent<Camera>();
		MenuCam.orthographic = true;
		MenuCam.orthographicSize = 5f;
		cam.transform.position = new Vector3(0f, 0f, -10f);
		ButtonManager = cam.AddComponent<MenuButtonManager>();
		ButtonManager.menuButtonCamera = MenuCam;

		Environment = Root("MenuEnvironment").AddComponent<MenuEnvironmentController>();
		Camera3D = Child(Environment, "Camera3D").AddComponent<Camera>();
		Environment.camera3D = Camera3D;
		Environment.pagePositions = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			Environment.pagePositions[i] = Child(Environment, "PagePosition" + i).transform;
			Environment.pagePositions[i].position = new Vector3(10f * i, 1f, -5f);
		}
		MenuPlayer = Child(Environment, "Avatar").AddComponent<MenuPlayerCharacter>();
		MenuPlayer.playerAnimation = MenuPlayer.gameObject.AddComponent<Animation>();
		foreach (string clip in new[] { "idle_relaxed", "idle_shotgun", "idle_onehanded", "idle_fidget_lookback" })
		{
			MenuPlayer.playerAnimation.AddClip(new AnimationClip(clip, 3f), clip);
		}
		Environment.avatar = MenuPlayer.gameObject;
		Environment.player = MenuPlayer;

		PrimaryMenu = Root("PrimaryMenu").AddComponent<PrimaryMenu>();
		PrimaryMenu.menuCam = MenuCam;
		PrimaryMenu.environmentController = Environment;
		PrimaryMenu.menuPlayer = MenuPlayer;

		RankCurrencyDisplay = Child(PrimaryMenu, "RankCurrencyDisplay").AddComponent<RankCurrencyDisplay>();
		Fill(RankCurrencyDisplay);
		PrimaryMenu.rankCurrencyDisplay = RankCurrencyDisplay;
		PrimaryMenu.currencyDisplay = RankCurrencyDisplay;

		BuildEngagement();
		BuildStats();
		BuildStore();
		PrimaryMenu.pages = new MenuPage[] { EngagementScreen, StatsPage, StorePage };
		PrimaryMenu.engagementScreen = EngagementScreen;
		PrimaryMenu.playerCharacter = StorePlayer;
		PrimaryMenu.storeNextBtn = StorePage.nextBtn;
		Fill(PrimaryMenu);
	}

	private void BuildEngagement()
	{
		EngagementScreen = Child(PrimaryMenu, "EngagementScreen").AddComponent<EngagementScreen>();
		EngagementScreen.nextBtn = Button(EngagementScreen, "NextBtn");
		Days = new DayEngagementItem[7];
		for (int i = 0; i < Days.Length; i++)
		{
			Days[i] = Child(EngagementScreen, "Day" + (i + 1)).AddComponent<DayEngagementItem>();
			Fill(Days[i]);
		}
		EngagementScreen.days = Days;
	}

	private void BuildStats()
	{
		StatsPage = Child(PrimaryMenu, "StatsPage").AddComponent<StatsPage>();
		StatsPage.prevBtn = Button(StatsPage, "PrevBtn");
		Fanfare = Child(StatsPage, "StatsPageFanfare").AddComponent<StatsPageFanfare>();
		Fanfare.rankBarEndParticle = Child(Fanfare, "RankBarEndParticle").AddComponent<ParticleSystem>();
		Fanfare.spinnerTransforms = new Transform[0];
		Fill(Fanfare);
		RobotBars = new RobotStatsBar[Enemy.NUM_OF_ENEMY_TYPES];
		for (int i = 0; i < RobotBars.Length; i++)
		{
			RobotBars[i] = Child(Fanfare, "RobotStatsBar" + i).AddComponent<RobotStatsBar>();
			RobotBars[i].enemyType = (Enemy.EnemyTypes)i;
			RobotBars[i].statsPageFanfare = Fanfare;
			RobotBars[i].playersHardCurrencyInHUD = RankCurrencyDisplay.hardCurrencyCountTextMesh.transform;
			Fill(RobotBars[i]);
		}
		Fanfare.allRobotStatsBars = RobotBars;
		StatsPage.fanfare = Fanfare;
		Fill(StatsPage);
	}

	private void BuildStore()
	{
		StorePage = Child(PrimaryMenu, "StorePage").AddComponent<StorePage>();
		StorePage.nextBtn = Button(StorePage, "StoreNextBtn");
		StorePage.prevBtn = Button(StorePage, "PrevBtn");
		StorePage.menuCamera = MenuCam;
		StorePage.listSelectionBtns = new MenuButton[0];

		GameObject listView = Child(StorePage, "ListView");
		StorePage.listView = listView;
		ListController = Child(listView, "ListController").AddComponent<ListController>();
		ListController.menuCamera = MenuCam;
		ListController.listItemPool = Child(ListController, "ListItemPool").AddComponent<GameObjectPool>();
		ListController.listItemPrefab = ListItemPrefab();
		Fill(ListController);
		StorePage.listController = ListController;

		BankView = Child(StorePage, "BankView").AddComponent<BankView>();
		BankView.purchaseBtns = new PurchaseBtn[0];
		Fill(BankView);
		StorePage.bankView = BankView;
		StorePage.thankYouView = Child(StorePage, "ThankYouView").AddComponent<ThankYou>();
		Fill(StorePage.thankYouView);
		StorePage.leaderboardView = Child(StorePage, "LeaderboardView").AddComponent<Leaderboards>();
		StorePage.leaderboardView.entries = new LeaderboardEntry[0];
		Fill(StorePage.leaderboardView);
		StorePage.categoryTopBar = Child(StorePage, "CategoryTopBar").AddComponent<CategoryTopBar>();
		Fill(StorePage.categoryTopBar);
		StorePage.activeGearTimeRemaining = Child(StorePage, "ActiveGearTimeRemaining").AddComponent<ActiveGearTimeRemaining>();
		Fill(StorePage.activeGearTimeRemaining);
		StoreFocusItem = Child(StorePage, "StoreFocusItem").AddComponent<StoreFocusItem>();
		StoreFocusItem.rentalTimePeriod = Child(StoreFocusItem, "RentalTimePeriod").AddComponent<ActiveGearTimeRemaining>();
		Fill(StoreFocusItem.rentalTimePeriod);
		Fill(StoreFocusItem);
		StorePage.storeFocusItem = StoreFocusItem;

		// The store's avatar: a character with two outfit materials. Its Start (which hooks a gameplay
		// PlayerController) is not part of the menus, so the component stays disabled; the store calls it directly.
		StorePlayer = MenuPlayer.gameObject.AddComponent<PlayerCharacter>();
		StorePlayer.enabled = false;
		StorePlayer.characterRenderer = Child(MenuPlayer, "Body").AddComponent<Renderer>();
		StorePlayer.characterRenderer.sharedMaterials = new[] { new Material(new Shader("Diffuse")), new Material(new Shader("Diffuse")) };
		Fill(StorePlayer);
		StorePage.playerCharacter = StorePlayer;
		Fill(StorePage);
	}

	/// <summary>The list row template: an inactive store list item with its button, copied by the list's pool.</summary>
	private GameObject ListItemPrefab()
	{
		GameObject prefab = Child(StorePage, "StoreListItem");
		prefab.SetActive(false);
		StoreListItemController item = prefab.AddComponent<StoreListItemController>();
		item.menuBtn = prefab.AddComponent<MenuButton>();
		prefab.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.1f);
		Fill(item);
		return prefab;
	}

	/// <summary>A menu button with a collider at the next free spot of the UI camera's screen.</summary>
	public MenuButton Button(Component parent, string name)
	{
		GameObject go = Child(parent, name);
		int spot = spots++;
		go.transform.localPosition = new Vector3(-8f + (spot % 17), -4f + (spot / 17 % 9), 0f);
		go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.1f);
		return go.AddComponent<MenuButton>();
	}

	/// <summary>Gives every unset public field of a placeholder type (texts, objects, buttons, clips...) a blank part.</summary>
	public void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) != null || f.DeclaringType == typeof(MenuPage))
			{
				continue;
			}
			if (t == typeof(MenuButton))
			{
				f.SetValue(c, Button(c, f.Name));
			}
			else if (t == typeof(AudioClip))
			{
				f.SetValue(c, new AudioClip(f.Name, 1f));
			}
			else if (t == typeof(GameObject))
			{
				f.SetValue(c, Child(c, f.Name));
			}
			else if (t == typeof(Transform))
			{
				f.SetValue(c, Child(c, f.Name).transform);
			}
			else if (t == typeof(tk2dTextMesh) || t == typeof(Renderer) || t == typeof(ParticleSystem))
			{
				f.SetValue(c, Child(c, f.Name).AddComponent(t));
			}
		}
	}

	private static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	public static GameObject Child(Component parent, string name)
	{
		return Child(parent.gameObject, name);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>A click on a showing button of the menus, at its place on the menu camera's screen.</summary>
	public void Click(Component button)
	{
		Xunit.Assert.True(button.gameObject.activeInHierarchy, button.name + " is showing");
		Play.Click(MenuCam, button);
	}
}
