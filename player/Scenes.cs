// The host's part: builds the scenes mainMenu, Loading and gameScenes (and their prefabs) in code
// from the game's classes, with the objects, tags, names and fields that their scripts look up, the
// way the engine loads a scene. Buttons are wired as NGUI does, with UIButtonMessage (a handler on a
// target) and UIButtonActivate (a panel shown or hidden).
using UnityEngine;

/// <summary>
/// Each builder is looked up by the name given here, so a LoadScene or LoadLevel call must use
/// exactly "mainMenu", "Loading" or "gameScenes".
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("mainMenu", MainMenuScene);
		Engine.RegisterScene("Loading", LoadingScene);
		Engine.RegisterScene("gameScenes", GameScene);
	}

	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the root. The active flag is set after parenting, and
		// inactive objects cannot be reached by the player's press command until something
		// activates them.
		if(parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		// Each call makes a new child object that holds the one component.
		return Obj(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, bool active = true) { return Add<UILabel>(name, parent, active); }
	static UISprite Sprite(string name, GameObject parent, bool active = true) { return Add<UISprite>(name, parent, active); }
	/// <summary>
	/// Panels must state their starting activity. Most are built hidden and are opened by a
	/// button's UIButtonActivate.
	/// </summary>
	static GameObject Panel(string name, GameObject parent, bool active) { return Add<UIPanel>(name, parent, active).gameObject; }

	// A button whose click sends each (target, function) pair in turn.
	static GameObject Button(string name, GameObject parent, params object[] messages)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UIButton>();
		// The arguments are read two at a time and cast, so they must alternate GameObject and
		// string. For example, (menuObj, "Gift") adds one UIButtonMessage, and three pairs add
		// three, in the order given.
		for(int i = 0; i < messages.Length; i += 2)
			Message(go, (GameObject)messages[i], (string)messages[i + 1]);
		return go;
	}

	static void Message(GameObject button, GameObject target, string function)
	{
		UIButtonMessage m = button.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
	}

	/// <summary>
	/// Returns the button so calls can nest. Shows(Shows(b, a), c, false) gives b two
	/// UIButtonActivate components: one shows a, the other hides c.
	/// </summary>
	static GameObject Shows(GameObject button, GameObject panel, bool state = true)
	{
		UIButtonActivate a = button.AddComponent<UIButtonActivate>();
		a.target = panel;
		a.state = state;
		return button;
	}

	static GameObject MakeCamera(Vector3 position, Vector3 euler, float fieldOfView)
	{
		GameObject go = Obj("Main Camera", null);
		// The MainCamera tag lets Camera.main find it, which the player's Screen helper needs.
		go.tag = "MainCamera";
		go.transform.position = position;
		go.transform.eulerAngles = euler;
		go.AddComponent<Camera>().fieldOfView = fieldOfView;
		return go;
	}

	static GUISkin Skin(int width, int height)
	{
		GUISkin skin = new GUISkin();
		// Only the normal button background is set; its texture size gives the width and height of
		// the GUI buttons drawn with this skin.
		skin.button.normal.background = new Texture2D(width, height);
		return skin;
	}

	static Animation Animated(GameObject go, params object[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		// The arguments come in triples of name, length and wrap mode. The length is unboxed as
		// float, so it must be written as a float literal such as 1f. For example, ("idle", 1f,
		// WrapMode.Loop) adds one looping clip.
		for(int i = 0; i < clips.Length; i += 3)
			a.AddClip(new AnimationClip { length = (float)clips[i + 1], wrapMode = (WrapMode)clips[i + 2] }, (string)clips[i]);
		return a;
	}

	static string[] Names(string prefix, int first, int count)
	{
		string[] names = new string[count];
		// Names("tujianDragon", 1, 14) gives tujianDragon1 through tujianDragon14.
		for(int i = 0; i < count; i++)
			names[i] = prefix + (first + i);
		return names;
	}

	static void SoundToggle(string name, GameObject parent, string tag, string state, MainMenu menu, GameControl main)
	{
		// The caller passes the menu in mainMenu or the GameControl in gameScenes and leaves the
		// other null. The state string ("Menu" or "Game") goes with that choice.
		GameObject go = Button(name, parent);
		sound s = go.AddComponent<sound>();
		s.texture = go.AddComponent<UISprite>();
		s._tag = tag;
		s._state = state;
		s.menu = menu;
		s.main = main;
	}

	// The tujian: Left and Right page through the 14 dragons with their catch counts and prices.
	static GameObject Tujian(GameObject parent, GameObject back, string backFunction)
	{
		GameObject panel = Panel("TujianPanel", parent, false);
		UISprite icon = Sprite("TujianIcon", panel), tips = Sprite("TujianTips", panel);
		UILabel page = Label("TujianPage", panel), num = Label("TujianNum", panel), price = Label("TujianPrice", panel);
		foreach(string side in new string[] { "Left", "Right" })
		{
			// Each side gets its own ChangeBackground, but both share the same sprites, labels and
			// 14-name arrays, so either page turn updates the same display.
			ChangeBackground c = Button(side, panel).AddComponent<ChangeBackground>();
			c.button = c.gameObject;
			c.icon = icon;
			c.tips = tips;
			c.page = page;
			c.mNum = num;
			c.mPrice = price;
			c.iconName = Names("tujianDragon", 1, 14);
			c.iconTips = Names("tujianTips", 1, 14);
		}
		// Back messages the given target and hides the panel in one click.
		Shows(Button("TujianBack", panel, back, backFunction), panel, false);
		return panel;
	}

	static void Layer(GameObject panel, string tag, string[] pages)
	{
		UISprite point = Sprite(tag + "Point", panel), background = Sprite(tag + "Page", panel);
		// Both sides share one point sprite and one page sprite and start at position -300.
		foreach(string side in new string[] { "Left", "Right" })
		{
			GameObject go = Button(side, panel);
			ChangeLayer c = go.AddComponent<ChangeLayer>();
			c.button = go.GetComponent<UIButton>();
			c.tag = tag;
			c.selectPoint = point;
			c.background = background;
			c.backName = pages;
			c.position = -300;
		}
	}

	static void MainMenuScene()
	{
		MakeCamera(new Vector3(0, 0, -10), Vector3.zero, 60);
		GameObject menuObj = Obj("MainMenu", null);
		MainMenu menu = menuObj.AddComponent<MainMenu>();
		menu.iAudioButton = new AudioClip("button", 0.3f);
		menu.iAudioBg = new AudioClip("bg", 60);
		GameObject ui = Obj("UI", null);

		GameObject main = Panel("MainPanel", ui, true);
		Add<Rotationing>("MenuDragon", main).iRotate = 30;
		// StartGame has no UIButtonActivate; its only effect is the message to MainMenu.
		Button("StartGame", main, menuObj, "StartGame");
		menu.giftButton = Button("Gift", main, menuObj, "Gift");
		menu.mOffAward = Button("OffAward", main, menuObj, "GetOffAward");
		menu.mOffAward.AddComponent<OffBtn>();
		menu.mOffAwardLabel = Label("OffAwardNum", main);
		Button("MoreGame", main, menuObj, "MoreGame");

		// Scene select: ChangePage pages the grounds, locks a page below its level and starts it.
		GameObject select = Panel("SelectPanel", ui, false);
		// ChangePage sits on the panel itself, so the StartScene, AddPage and DecPage messages,
		// which target select, reach it. mOpenLevel has one entry per page, matching mMaxPageCount
		// 2.
		ChangePage page = select.AddComponent<ChangePage>();
		page.mSelectPoint = Sprite("SelectPoint", select);
		page.mSprite = new UISprite[] { Sprite("SceneImage", select), Sprite("SceneTips", select), Sprite("SceneTitle", select), Sprite("SceneLevel", select) };
		page.mPosition = -50;
		page.mMaxPageCount = 2;
		page.mOpenLevel = new int[] { 0, 5 };
		page.mLock = Sprite("Lock", select).gameObject;
		page.mStartBtn = Button("StartScene", select, select, "StartScene");
		Button("AddPage", select, select, "AddPage");
		Button("DecPage", select, select, "DecPage");
		// This adds the panel's single Left/Right pair. The tujian panels also have buttons with
		// these names, but Press finds only active objects, so it reaches the pair of whichever
		// panel is shown.
		Layer(select, "selectScenes", new string[] { "scene1" });
		select.AddComponent<openscenes>().gameLock = Sprite("GameLock", select).gameObject;
		// Each secondary panel follows the same pattern: its back button messages MainMenu and
		// hides the panel, and the button on MainPanel shows it. MainPanel itself is never hidden
		// here.
		menu.mSelectBtn = Shows(Button("SelectBack", select, menuObj, "GameStatMenu"), select, false);
		Shows(Button("Select", main, menuObj, "GameStatSences"), select);

		GameObject tujian = Tujian(ui, menuObj, "GameStatMenu");
		// transform.Find also searches inactive children, so TujianBack is found while its panel
		// is still hidden.
		menu.mTujianExitBtn = tujian.transform.Find("TujianBack").gameObject;
		Shows(Button("Tujian", main, menuObj, "GameStatTujian"), tujian);

		GameObject set = Panel("SetPanel", ui, false);
		SoundToggle("Music", set, "music", "Menu", menu, null);
		SoundToggle("SoundEffect", set, "soundEffect", "Menu", menu, null);
		menu.mSetBtn = Shows(Button("SetBack", set, menuObj, "GameStatMenu"), set, false);
		Shows(Button("Set", main, menuObj, "GameStatSet"), set);

		GameObject about = Panel("AboutPanel", ui, false);
		menu.mAboutBtn = Shows(Button("AboutBack", about, menuObj, "GameStatMenu"), about, false);
		Shows(Button("About", main, menuObj, "GameStatAbout"), about);

		GameObject teach = Panel("TeachPanel", ui, false);
		menu.mTeachBtn = Shows(Button("TeachBack", teach, menuObj, "GameStatMenu"), teach, false);
		Shows(Button("Teach", main, menuObj, "GameStatHelp"), teach);

		// Built shown; its disable script hides it at the start.
		menu.mAskExit = Panel("AskExit", ui, true);
		menu.mAskExit.AddComponent<disable>();
		Button("ExitYes", menu.mAskExit, menuObj, "ExitGame");
		// ExitNo hides the dialog, and Exit on the main panel shows it again.
		menu.mAskExitBtn = Shows(Button("ExitNo", menu.mAskExit, menuObj, "GameStatMenu"), menu.mAskExit, false);
		Shows(Button("Exit", main, menuObj, "GameStatExit"), menu.mAskExit);
	}

	static void LoadingScene()
	{
		MakeCamera(new Vector3(0, 0, -10), Vector3.zero, 60);
		// Common.LoadLevel stores the next scene name and loads "Loading", so this scene is the
		// step between every two game scenes.
		Loading loading = Obj("Loading", null).AddComponent<Loading>();
		loading.mBullet = Add<Rotationing>("LoadingBullet", null).gameObject;
		loading.mBack = Obj("LoadingBack", null);
		loading.mBack.AddComponent<Renderer>().material = new Material();
	}

	static GameObject Prefab(string name, string tag)
	{
		// The caller adds components and then passes the object to Engine.Prefab; the arrays keep
		// what that call returns.
		GameObject go = Obj(name, null);
		go.tag = tag;
		return go;
	}

	static GameObject[] DragonPrefabs()
	{
		// One prefab per dragon type, 0 to 13. Pay comes from DRAGON_MONEYS and energy is ten
		// times that. Speed falls by 0.3 per type, from 9 down to 5.1 for type 13. The body box
		// grows by 0.2 per type, from 2 up to 4.6.
		GameObject[] prefabs = new GameObject[14];
		for(int i = 0; i < prefabs.Length; i++)
		{
			GameObject go = Prefab("Dragon" + i, "Dragon");
			Dragon d = go.AddComponent<Dragon>();
			d.iDragonType = (Dragon.DRAGON_TYPE)i;
			d.iMoney = Common.DRAGON_MONEYS[i];
			d.Energy = Common.DRAGON_MONEYS[i] * 10;
			d.iSpeed = 9 - i * 0.3f;
			d.mIconPostion = new Vector3(0, 4, 0);
			Animated(Obj("Model", go), "idle", 1f, WrapMode.Loop, "dead", 1f, WrapMode.Once);
			// The collider is on a Body child, not on the Dragon object itself.
			Add<BoxCollider>("Body", go).size = Vector3.one * (2 + i * 0.2f);
			d.iYinying = Obj("Shadow", go);
			d.iYinying.AddComponent<Renderer>();
			prefabs[i] = Engine.Prefab(go);
		}
		return prefabs;
	}

	static Bullet MakeBullet(string name, GameObject parent, Bullet.BULLET_TYPE type, float speed, float radius)
	{
		GameObject go = Obj(name, parent);
		Bullet b = go.AddComponent<Bullet>();
		b.iBulletType = type;
		b.iSpeed = speed;
		SphereCollider c = go.AddComponent<SphereCollider>();
		// As a trigger, the sphere reports overlaps instead of physically colliding.
		c.isTrigger = true;
		c.radius = radius;
		Add<ParticleEmitter>("Fire", go);
		return b;
	}

	static GameObject[] GardenIcons()
	{
		// Index 0 is the hunger icon and index 1 the bonus icon. The player's status tells them
		// apart by the MoneyBtn tag.
		string[] tags = { "HungerBtn", "MoneyBtn" };
		GameObject[] icons = new GameObject[2];
		for(int i = 0; i < icons.Length; i++)
		{
			GameObject go = Prefab(tags[i] == "HungerBtn" ? "HungerIcon" : "BonusIcon", tags[i]);
			go.AddComponent<GardenIconBtn>();
			go.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
			icons[i] = Engine.Prefab(go);
		}
		return icons;
	}

	static void GameScene()
	{
		// 35 up and 50.1 back, pitched 45 degrees down over the field.
		GameObject cam = MakeCamera(new Vector3(0, 35, -50.1f), new Vector3(45, 0, 0), 40);
		GameObject control = Obj("GameControl", null);
		// These tags are how the player's status finds GameControl and how Common.AddGroundEgg
		// finds GameGUI. Renaming them breaks both.
		control.tag = "GameController";
		GameControl gc = control.AddComponent<GameControl>();
		GameObject guiObj = Obj("GameGUI", null);
		guiObj.tag = "GameGUI";
		GameGUI gui = guiObj.AddComponent<GameGUI>();

		gc.iDragonPrbs = DragonPrefabs();
		gc.iBulletPrbs = new GameObject[7];
		for(int i = 0; i < 7; i++)
			gc.iBulletPrbs[i] = Engine.Prefab(MakeBullet("Bullet" + i, null, (Bullet.BULLET_TYPE)i, 40, 0.5f).gameObject);
		gc.iExplosionPrbs = new GameObject[8];
		for(int i = 0; i < 8; i++)
		{
			GameObject go = Prefab("Explosion" + i, "Untagged");
			go.AddComponent<Explosion>();
			GameObject sparks = Obj("Sparks", go);
			sparks.AddComponent<ParticleEmitter>();
			sparks.AddComponent<ParticleAnimator>();
			gc.iExplosionPrbs[i] = Engine.Prefab(go);
		}
		GameObject coin = Prefab("Coin", "Untagged");
		Money money = coin.AddComponent<Money>();
		coin.AddComponent<Rigidbody>();
		coin.AddComponent<BoxCollider>();
		money.emit = coin.AddComponent<ParticleEmitter>();
		money.emit.maxEnergy = 0.5f;
		gc.iMoneyPrbs = new GameObject[] { Engine.Prefab(coin) };
		gc.mGardenBtn = GardenIcons();
		gc.iAudio = new AudioClip[29];
		for(int i = 0; i < gc.iAudio.Length; i++)
			gc.iAudio[i] = new AudioClip(((GameControl.AUDIOS)i).ToString(), i == (int)GameControl.AUDIOS.bg ? 60 : 0.5f);
		gc.mGrounds = new GameObject[4];
		for(int i = 0; i < 4; i++)
		{
			gc.mGrounds[i] = Obj("Ground" + i, null);
			// All four grounds are placed at the same point.
			gc.mGrounds[i].transform.position = new Vector3(99.1f, 0, 0);
			gc.mGrounds[i].AddComponent<Renderer>();
		}

		// The gun: 7 level models and the super model, the lightning (the super bullet and its bolt)
		// and the super effect.
		GameObject gunObj = Obj("Gun", null);
		gunObj.tag = "Gun";
		gunObj.transform.position = new Vector3(0, 0, -32);
		Gun gun = gunObj.AddComponent<Gun>();
		gun.gunModol = new GameObject[8];
		for(int i = 0; i < 8; i++)
		{
			// Only model 0 starts active.
			gun.gunModol[i] = Obj("GunModel" + i, gunObj, i == 0);
			Animated(gun.gunModol[i], "idle", 0.3f, WrapMode.Once);
		}
		gun.iEffect = Add<ParticleEmitter>("GunEffect", gunObj).gameObject;
		// The lightning root starts inactive, so the super bullet and bolt are hidden until it is
		// activated. It is moved to the gun at z -32.
		gun.iLighting = Obj("Lightning", null, false);
		Bullet super = MakeBullet("SuperBullet", gun.iLighting, Bullet.BULLET_TYPE.SUPER, 30, 2);
		LightningBolt bolt = Add<LightningBolt>("Bolt", gun.iLighting);
		bolt.lightningReceivers = new GameObject[] { super.gameObject };
		bolt.lightningMaterial = new Material();
		gun.iLighting.transform.position = gunObj.transform.position;

		// Aiming rays hit the top of GunFlat at y 0; coins pay when they reach MoneyAim, in front of
		// the coin counter at the bottom left.
		BoxCollider flat = Add<BoxCollider>("GunFlat", null);
		flat.size = new Vector3(300, 1, 300);
		// A box 1 high centred at y -0.5 spans y -1 to 0.
		flat.transform.position = new Vector3(0, -0.5f, 0);
		BoxCollider aim = Add<BoxCollider>("MoneyAim", null);
		aim.gameObject.tag = "MoneyAim";
		aim.isTrigger = true;
		aim.size = new Vector3(4, 4, 4);
		// This is the world point 40 units in front of the camera under screen pixel (80, 40), so
		// it must run after the camera is placed.
		aim.transform.position = cam.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(80, 40, 40));

		gui.cheng = new Texture2D(40, 40);
		gui.jianHao = new Texture2D(40, 40);
		gui.iGetMoneyNum = new Texture2D[] { new Texture2D(250, 30) };
		gui.noBgGUIBtn = Skin(60, 120);
		gui.backBtn = Skin(120, 50);
		gui.slotMachineBtn = Skin(80, 80);
		gui.helpTexture = new Texture[] { new Texture2D(200, 100), new Texture2D(200, 100) };
		// 960x640 is the size at which Common.SetScreenSize gives 1.
		gui.iloadingbg = new Texture2D(960, 640);

		// The HUD.
		GameObject hud = Obj("HUD", null);
		readLeaveMoney leave = hud.AddComponent<readLeaveMoney>();
		leave.leaveMoney = Label("Money", hud);
		leave.levelNum = Label("RewardTime", hud);
		leaveTime level = hud.AddComponent<leaveTime>();
		level.mLevelNum = Label("Level", hud);
		level.mBlood = Add<UIFilledSprite>("LevelBar", hud);
		level.mTitle = Sprite("LevelTitle", hud);
		level.mNameGet = new int[] { 4, 9, 19, 39 };
		gui.mEnergy = Add<UIFilledSprite>("Energy", hud);
		gui.mLeveupLbl = Label("LevelUp", hud, false).gameObject;
		gui.mLeveupLbl.GetComponent<UILabel>().text = "LEVEL UP";
		gui.mNoMoney = Label("NoMoney", hud, false).gameObject;
		gui.mNoMoney.GetComponent<UILabel>().text = "NO MONEY";
		gui.mRollMask = Sprite("RollMask", hud, false).gameObject;
		gui.mHelpTips = new GameObject[11];
		// Eleven tips, the same count as Common.iHelpFin.
		for(int i = 0; i < 11; i++)
			gui.mHelpTips[i] = Sprite("Help" + i, hud, false).gameObject;
		gc.mSelectStar = Add<Rotationing>("SelectStar", null, false).gameObject;
		gc.mSelectStar.GetComponent<Rotationing>().iRotate = 90;
		gui.buyLoding = Sprite("BuyLoading", hud).gameObject;
		foreach(int step in new int[] { 1, -1 })
		{
			// GunUp steps the level by +1 and GunDown by -1.
			AddGunLevel add = Button(step > 0 ? "GunUp" : "GunDown", hud).AddComponent<AddGunLevel>();
			add.mControl = gc;
			add.mLevel = step;
		}

		// Pause, with the set, about and teach panels it opens.
		gc.mShowPause = Panel("PausePanel", hud, false);
		// Pause messages GameGUI and shows the pause panel.
		gui.mPauseBtn = Shows(Button("Pause", hud, guiObj, "GoToPause"), gc.mShowPause);
		GameObject tujian = Tujian(hud, control, "continueGame");
		gui.mTujianExitBtn = tujian.transform.Find("TujianBack").gameObject;
		Shows(Button("Tujian", hud, guiObj, "OpenTujian"), tujian);
		// Continue resumes play and hides both the pause panel and the tujian, whichever of them
		// is open.
		gui.mPauseExitBtn = Shows(Shows(Button("Continue", gc.mShowPause, control, "continueGame"), gc.mShowPause, false), tujian, false);
		// Menu has only goMaiMenu and no message or panel action.
		Button("Menu", gc.mShowPause).AddComponent<goMaiMenu>();
		Button("PauseMusic", gc.mShowPause, guiObj, "music");
		Button("PauseSound", gc.mShowPause, guiObj, "musicEffect");
		Button("Achievement", gc.mShowPause, guiObj, "OpenAchievement");
		Button("Leaderboard", gc.mShowPause, guiObj, "OpenLeaderboard");
		Button("OutGame", gc.mShowPause, guiObj, "OpenOutGame");
		GameObject set = Panel("SetPanel", hud, false);
		SoundToggle("Music", set, "music", "Game", null, gc);
		SoundToggle("SoundEffect", set, "soundEffect", "Game", null, gc);
		gui.mSet = Shows(Button("SetBack", set, control, "continueGame"), set, false);
		// Set, About and Teach each send their state message, show their panel and hide the pause
		// panel.
		Shows(Shows(Button("Set", gc.mShowPause, control, "GameStateSet"), set), gc.mShowPause, false);
		GameObject about = Panel("AboutPanel", hud, false);
		gui.mAbout = Shows(Button("AboutBack", about, control, "continueGame"), about, false);
		Shows(Shows(Button("About", gc.mShowPause, control, "GameStateAbout"), about), gc.mShowPause, false);
		GameObject teach = Panel("TeachPanel", hud, false);
		gui.mTeach = Shows(Button("TeachBack", teach, control, "continueGame"), teach, false);
		Shows(Shows(Button("Teach", gc.mShowPause, control, "GameStateTeach"), teach), gc.mShowPause, false);

		// The shop and its result prompt.
		GameObject shop = Panel("ShopPanel", hud, false);
		string[] packs = { "buy300", "buy1000", "buy2000", "buy4000", "buy9000", "buy18000" };
		foreach(string pack in packs)
			Button(pack, shop, guiObj, pack);
		gui.mShop = Shows(Button("ShopBack", shop, control, "continueGame"), shop, false);
		Shows(Button("Shop", hud, control, "ToShop"), shop);
		// The pause panel's shop leaves the pause, as Set, About and Teach do, and opens the shop as Shop does.
		Shows(Shows(Button("PauseShop", gc.mShowPause, guiObj, "GoToShop", control, "continueGame", control, "ToShop"), shop), gc.mShowPause, false);
		gui.showResult = Panel("BuyResult", hud, false);
		gui.buyedTips = Sprite("BuyTips", gui.showResult);
		// OK closes the purchase result.
		Shows(Button("BuyResultOk", gui.showResult, guiObj, "buyedRest"), gui.showResult, false);

		// The garden panel; the garden button opens the garden and refreshes the panel.
		GameObject garden = Panel("GardenPanel", hud, false);
		gc.mGardenBack = garden;
		GardenUISet ui = garden.AddComponent<GardenUISet>();
		gui.mGardenUi = ui;
		// This button has no UIButtonActivate, so unlike Shop it does not itself show GardenPanel.
		// It messages ToGarden on the control and then RefreshGardenUI on the panel.
		Button("Garden", hud, control, "ToGarden", garden, "RefreshGardenUI");
		ui.mGLevel = Label("GardenLevel", garden);
		ui.mPoplate = Label("GardenPopulation", garden);
		ui.mMoney = Label("GardenMoney", garden);
		// The garden buttons target the garden panel, where GardenUISet receives the message.
		ui.mEgg = Button("Egg", garden, garden, "EggBtnClicked").GetComponent<UIButton>();
		ui.mEggNum = Label("EggNum", garden);
		ui.showMax = Sprite("Max", garden);
		ui.mSell = Button("Sell", garden, garden, "DoSell").AddComponent<UIImageButton>();
		ui.mFeed = Button("Feed", garden, garden, "DoFeed").AddComponent<UIImageButton>();
		ui.mHarvest = Button("Harvest", garden, garden, "DoHarvest").AddComponent<UIImageButton>();
		// Built with the default active flag, so UpgradePanel and NoEnough start shown inside the
		// hidden garden panel.
		ui.mUpgradePanel = Add<UIPanel>("UpgradePanel", garden);
		ui.mPopShadow = Sprite("PopShadow", ui.mUpgradePanel.gameObject).gameObject;
		Button("UpgradeYes", ui.mUpgradePanel.gameObject, garden, "DoUpgradeByMoney");
		Shows(Button("UpgradeNo", ui.mUpgradePanel.gameObject, control, "continueGame"), ui.mUpgradePanel.gameObject, false);
		ui.noEngh = Add<UIPanel>("NoEnough", garden);
		// The OK button closes both NoEnough and UpgradePanel.
		Shows(Shows(Button("NoEnoughOk", ui.noEngh.gameObject, control, "continueGame"), ui.noEngh.gameObject, false), ui.mUpgradePanel.gameObject, false);
		// Upgrade pauses the game through the control. Onengh holds both the upgrade and the
		// not-enough panels.
		GameObject upgrade = Button("Upgrade", garden, control, "Pause");
		ui.mUpgrade = upgrade.AddComponent<UIImageButton>();
		Onengh offer = upgrade.AddComponent<Onengh>();
		offer.buy = ui.mUpgradePanel.gameObject;
		offer.noEn = ui.noEngh.gameObject;
		dragonAttribute info = Obj("DragonInfo", garden).AddComponent<dragonAttribute>();
		info.feedTime = Label("FeedTime", info.gameObject);
		info.productQuantity = Label("ProductQuantity", info.gameObject);
		info.price = Label("Price", info.gameObject);
		info.dragonIcon = Sprite("DragonIcon", info.gameObject);
		// GardenBack has no UIButtonActivate; leaving the garden is left to GardenToMainGame.
		gui.mParkExitBtn = Button("GardenBack", garden, control, "GardenToMainGame");
	}
}
