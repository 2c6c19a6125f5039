// The start: builds in code what the game's scene held (Unity loaded it from a scene file, which is
// missing), in the scene's creation order, which is also the script execution order.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scene from scratch each time `Engine` calls `Build`, which `GameHost` installs as
/// `Engine.sceneBuilder`. Objects that hold references to each other are created first and wired
/// afterwards, and each behaviour is added after the children it expects to find.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Prefabs are kept in static fields, so they survive every rebuild. They are made once, by the
	/// first `MakePrefabs` call, and shared by the pools of each later scene.
	/// </summary>
	private static GameObject _enemyBasic, _enemyRotator, _enemySuper, _enemyFlying, _bossBullet, _nemesisBullet, _bobble, _cloud, _trail;

	/// <summary>Where a hidden screen waits, beside the view.</summary>
	private static readonly Vector3 OutPos = new Vector3(-2000f, 0f, 0f);

	/// <summary>The buttons of the last scene built, by the handler they call.</summary>
	public static readonly List<tk2dUIItem> Buttons = new List<tk2dUIItem>();

	/// <summary>
	/// Builds the same objects whatever `level` is passed. Steps that read a reference need it to
	/// exist already: for example, the player object is made before the camera that follows it, and
	/// `GameManager` is made before the Pause button that messages it.
	/// </summary>
	public static void Build(int level)
	{
		// Clearing the list drops the previous scene's buttons, so `GameHost.FindButton` and
		// `Show` only match buttons of this build; they still skip null entries.
		Buttons.Clear();
		// This must run before any pool or trail below reads the prefab fields, which are null
		// until the first call.
		MakePrefabs();

		Obj("TimeManager").AddComponent<TimeManager>();

		// `Reset` is non-public and is found by reflection. It sets the defaults that the lines
		// below then override. If the method were renamed, `GetMethod` would return null and
		// `Invoke` would throw.
		GameSettings settings = Obj("GameSettings").AddComponent<GameSettings>();
		typeof(GameSettings).GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(settings, null);
		// The scene's power values, in fractions of the bar as the bars count: a kill, and the drain a second.
		settings.powerModeData.inputVal = 0.088f;
		settings.powerModeData.decSpeed = 0.03f;
		// Set like the two values above it, on the same power data.
		settings.powerModeData.powerDecSpeed = 0.25f;
		// The four shares add up to 1.0 (0.55 + 0.2 + 0.15 + 0.1). Each name matches the name
		// given to a prefab in `MakePrefabs`, such as "RotatorEnemy" for `_enemyRotator`.
		settings.level.prefabType = new List<SpawnPrefabData>
		{
			new SpawnPrefabData { name = "Enemy", spawnPercent = 0.55f },
			new SpawnPrefabData { name = "RotatorEnemy", spawnPercent = 0.2f },
			new SpawnPrefabData { name = "SuperEnemy", spawnPercent = 0.15f },
			new SpawnPrefabData { name = "FlyingEnemy", spawnPercent = 0.1f }
		};
		// Three boss names, each paired with a skin name.
		settings.bossNames = new List<BossNameData>
		{
			new BossNameData { name = "Oni", skin = "skin0" },
			new BossNameData { name = "Tengu", skin = "skin1" },
			new BossNameData { name = "Kappa", skin = "skin2" }
		};

		GameObject data = Obj("DataManager");
		// The leaderboards share the `DataManager` object and are wired into its fields straight
		// away, so its own code can reach them.
		DataManager dataManager = data.AddComponent<DataManager>();
		dataManager.ScoreLeaderboard = data.AddComponent<ScoreLeaderboard>();
		dataManager.KillsLeaderboard = data.AddComponent<NormalKillsLeaderboard>();
		dataManager.BossKillsLeaderboard = data.AddComponent<BossKillsLeaderboard>();
		data.AddComponent<GooglePlayService>();
		// `Skin` turns the order into both the list position and the icon id. Neo Hanzo, order 1,
		// gets `IconId` "skin1" and unlocks with a score of 300. Ten skins are made, with orders 0
		// to 9.
		Skin<BasicSkin>(data, "Hanzo", 0, eUnlockMode.DEFAULT, 0, eSkinAbility.NONE);
		Skin<NeoHanzoSkin>(data, "Neo Hanzo", 1, eUnlockMode.SCORE_VALUE, 300, eSkinAbility.DASH_EXTRA_POINTS);
		Skin<KutterKittySkin>(data, "Kutter Kitty", 2, eUnlockMode.TOTAL_KILLS_VALUE, 5, eSkinAbility.FASTER_POWER_MODE);
		Skin<EvilPumpkinSkin>(data, "Evil Pumpkin", 3, eUnlockMode.KILL_BOSS_ID, 0, eSkinAbility.EASY_BOSSES);
		Skin<NanotronSkin>(data, "Nanotron", 4, eUnlockMode.TOTAL_BOSS_KILL, 1, eSkinAbility.POWER_PUSH);
		Skin<JackSkin>(data, "Jack", 5, eUnlockMode.SCORE_VALUE, 2000, eSkinAbility.SUPER_DASH);
		Skin<LoneWolfSkin>(data, "Lone Wolf", 6, eUnlockMode.TOTAL_KILLS_VALUE, 40, eSkinAbility.LIFE_2X);
		Skin<SlashSkin>(data, "The Slasher", 7, eUnlockMode.TOTAL_POWER_USES, 3, eSkinAbility.WIDE_ATTACK_RANGE);
		Skin<TowerwalkerSkin>(data, "Towerwalker", 8, eUnlockMode.SCORE_VALUE, 5000, eSkinAbility.DOUBLE_KILL);
		Skin<GirlSkin>(data, "Dixie", 9, eUnlockMode.TOTAL_KILLS_VALUE, 100, eSkinAbility.SLOWMO_RED);

		// These services have no links to other objects. Their place in the sequence only fixes
		// when their scripts run.
		Obj("PlayerAnimFactory").AddComponent<PlayerAnimFactory>();
		Obj("AdsManager").AddComponent<AdsManager>();
		Obj("UnityAnalytics").AddComponent<UnityAnalyticsIntegration>();
		// The scene kept the exit button's script disabled: Escape navigates the game's own screens.
		Obj("AndroidExitButton").AddComponent<AndroidExitButton>().enabled = false;

		// All eleven ability behaviours share one object, in this order.
		GameObject abilities = Obj("Abilities");
		abilities.AddComponent<DefaultAbility>();
		abilities.AddComponent<DashExtraPoints>();
		abilities.AddComponent<FastPowerModeRecharge>();
		abilities.AddComponent<WideAttack>();
		abilities.AddComponent<SuperDashAbility>();
		abilities.AddComponent<MultiLifeAbility>();
		abilities.AddComponent<EasyBossAbility>();
		abilities.AddComponent<RedSlowMoAbility>();
		abilities.AddComponent<RotateSlowMoAbility>();
		abilities.AddComponent<TwoInARow>();
		abilities.AddComponent<PowerPush>();

		// Only the empty player object is created here, so the camera's follow target can point at
		// it. Its sprites and controller come later, in `BuildPlayer`, after the scenery and
		// floor.
		GameObject player = Obj("Player");
		// The "MainCamera" tag is what makes `Camera.main` return this camera. `GameHost` relies
		// on it to place taps, test visibility and check indicator parents.
		GameObject cam = Obj("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<tk2dCamera>();
		cam.AddComponent<ShakeIt>().forcePosOnFinish = true;
		SimpleCameraFollow follow = cam.AddComponent<SimpleCameraFollow>();
		follow.target = player.transform;
		// The view stays 250 units above the player. With `lockX` set, the camera does not move
		// sideways.
		follow.offset = new Vector2(0, 250);
		follow.lockX = true;
		cam.AddComponent<CameraController>();
		// Objects parented to the camera move with the view. This is why the UI, tips and power
		// effects are built under `view`.
		Transform view = cam.transform;

		BuildScenery(view);

		Sprite("Floor", null, 0, -40);
		// Both floor pieces are plain sprites. Only the back one carries the "Background" tag, as
		// the scenery's back sprite does.
		Sprite("FloorBackground", null, 0, -80).tag = "Background";

		BuildPlayer(player);
		BuildMinions();

		// These overlays sit under the view at small z offsets, so they stay on screen as the
		// camera climbs.
		Sprite("Flash", view, 0, 0, 5).AddComponent<FlashEffect>();
		Sprite("Background_power", view, 0, 0, 6);
		ShakeIt powerShake = Sprite("Foreground_power", view, 0, -300, 4).AddComponent<ShakeIt>();
		powerShake.amplitude = 4f;
		powerShake.frequency = 40f;
		powerShake.totalTime = 10f;
		powerShake.forcePosOnFinish = true;
		PowerModeEffect powerEffect = Obj("PowerEffect", view).AddComponent<PowerModeEffect>();
		// The lines sprite is a child of the view, not of the effect object, and is handed to the
		// effect by reference.
		powerEffect.lines = Sprite("PowerLines", view, 0, 0, 5);

		Obj("PointsController").AddComponent<PointsController>();
		BuildTips(view);
		// `BuildUI` returns the UI root. It is needed below to find the game screen and its Pause
		// sprite by path.
		GameObject ui = BuildUI(view);

		// The game manager comes after every object it may look up, so those objects already exist
		// when its scripts run.
		GameObject gm = Obj("GameManager");
		gm.AddComponent<GameManager>();
		// The Pause button can only be made now, because it sends its click to the `GameManager`
		// object. It goes under the "GameUI" object made by `BuildGameScreen`.
		Button("Pause", ui.transform.Find("GameUI"), 250, 380, gm, "PauseGameButton");
		// This replaces the empty array that `BuildGameScreen` set. The path "GameUI/Pause"
		// depends on the names given in `BuildGameScreen` and on the line above.
		ui.GetComponentInChildren<UIGame>().spritesToHide = new[] { ui.transform.Find("GameUI/Pause").GetComponent<Renderer>() };
	}

	/// <summary>
	/// The prefabs are built once per process: once `_enemyBasic` is set, later scene builds return
	/// at once. `Engine.creatingAssets` stays set for the whole creation and is cleared at the end.
	/// </summary>
	private static void MakePrefabs()
	{
		if (_enemyBasic != null) return;
		Engine.creatingAssets = true;
		_enemyBasic = Enemy<BasicEnemy>("Enemy");
		_enemyRotator = Enemy<RotatorEnemy>("RotatorEnemy");
		_enemySuper = Enemy<SpecialEnemy>("SuperEnemy");
		_enemyFlying = Enemy<FlyingEnemy>("FlyingEnemy");
		_bossBullet = Enemy<BossMinionEnemy>("BossMinionEnemy");
		// The two boss bullet prefabs are built the same way. They differ only by the `IsNemesis`
		// flag set on the second.
		_nemesisBullet = Enemy<BossMinionEnemy>("BossMinionEnemy2");
		_nemesisBullet.GetComponent<BossMinionEnemy>().IsNemesis = true;

		_bobble = Obj("Bobble");
		_bobble.AddComponent<tk2dTextMesh>();
		Sprite("BobbleBack", _bobble.transform, 0, 0);
		// Three bobble looks, growing from scale 1 (white) to 1.2 (green) to 1.5 (orange).
		_bobble.AddComponent<BobbleObject>().states = new[]
		{
			new BobbleState { color = Color.white, scale = 1f },
			new BobbleState { color = Color.green, scale = 1.2f },
			new BobbleState { color = new Color(1f, 0.8f, 0f), scale = 1.5f }
		};

		// The cloud prefab is the only entry in the cloud pool built in `BuildScenery`.
		_cloud = Sprite("Cloud", null, 0, 0, 50);
		_cloud.AddComponent<ChangeAlphaOnEnable>();
		_cloud.AddComponent<HoverBehavior>();

		_trail = Sprite("Trail", null, 0, 0);
		Engine.creatingAssets = false;
	}

	/// <summary>
	/// Every enemy prefab shares the same parts: a sprite with an animator, an "InputIndicator"
	/// child 40 units up with two sprites, and a "Hitbox" child with a 30-unit trigger circle.
	/// Parts for specific kinds are added next.
	/// </summary>
	private static GameObject Enemy<T>(string name) where T : OneInputEnemy
	{
		GameObject go = Sprite(name, null, 0, 0);
		go.AddComponent<tk2dSpriteAnimator>();
		GameObject indicator = Obj("InputIndicator", go.transform, 0, 40);
		Sprite("Indicator", indicator.transform, 0, 0);
		Sprite("IndicatorBack", indicator.transform, 0, 0);
		indicator.AddComponent<InputIndicator>();
		GameObject hitbox = Obj("Hitbox", go.transform);
		hitbox.AddComponent<CircleCollider2D>().radius = 30f;
		hitbox.AddComponent<TriggerEnterProxy2D>();
		// This is an exact type test: only `SpecialEnemy` gets the explosion child and only
		// `FlyingEnemy` the bullet, not their subclasses.
		if (typeof(T) == typeof(SpecialEnemy))
			Sprite("Explosion", go.transform, 0, 0).AddComponent<tk2dSpriteAnimator>();
		if (typeof(T) == typeof(FlyingEnemy))
		{
			GameObject bullet = Sprite("Bullet", go.transform, 0, 0);
			bullet.AddComponent<tk2dSpriteAnimator>();
			SimpleBullet b = bullet.AddComponent<SimpleBullet>();
			b.speed = 0.8f;
			b.endX = -120f;
		}
		// The enemy behaviour is added last, so every child above already exists when it is
		// attached.
		T enemy = go.AddComponent<T>();
		// The super enemy's points multiplier is set to 2.
		if (typeof(T) == typeof(SpecialEnemy)) enemy.pointsMultiplier = 2f;
		return go;
	}

	private static void BuildScenery(Transform view)
	{
		GameObject background = Obj("Background", null, 0, 0, 100);
		// With `xStrength` at 0 the parallax has no sideways part, which matches the camera's
		// locked x.
		background.AddComponent<ParallaxMovement>().xStrength = 0f;
		BackgroundController bg = background.AddComponent<BackgroundController>();
		bg.backgroundBaseNames = new[] { "skin1", "skin2", "skin3" };
		// The four background layers sit at local y 0, 100, 200 and 300, from front to sky.
		bg.frontSprite = Sprite("FrontSprite", background.transform, 0, 0).GetComponent<tk2dBaseSprite>();
		bg.midSprite = Sprite("MidSprite", background.transform, 0, 100).GetComponent<tk2dBaseSprite>();
		GameObject back = Sprite("BackSprite", background.transform, 0, 200);
		back.tag = "Background";
		bg.backSprite = back.GetComponent<tk2dBaseSprite>();
		GameObject sky = Sprite("SkySprite", background.transform, 0, 300);
		sky.AddComponent<MoveBackground>().speed = 0.01f;
		bg.skySprite = sky.GetComponent<tk2dBaseSprite>();
		bg.moon = Sprite("Moon", background.transform, 120, 0).transform;
		// The clear sky has no particle system, so its `weatherPS` stays null. Rain and snow each
		// get their own system under the background.
		bg.weatherList = new[]
		{
			new WeatherSkin { skinName = "sky_clear" },
			new WeatherSkin { skinName = "sky_rain", weatherPS = Obj("Rain", background.transform).AddComponent<ParticleSystem>() },
			new WeatherSkin { skinName = "sky_snow", weatherPS = Obj("Snow", background.transform).AddComponent<ParticleSystem>() }
		};
		GameObject stars = Sprite("Stars", view, 0, 0, 90);
		// The stars are parented to the view, unlike the rest of the scenery.
		stars.AddComponent<StartRelativePos>().y_var = -40f;

		GameObject tiles = Obj("SkyTiles", null, 0, 0, 110);
		Sprite("Child", tiles.transform, 0, 0);
		ColorTileGenerator colors = tiles.AddComponent<ColorTileGenerator>();
		colors.colors = new[] { new Color(0.2f, 0.3f, 0.6f), new Color(0.5f, 0.2f, 0.5f), new Color(0.9f, 0.5f, 0.2f) };
		colors.colorVRange = new Vector2(0.2f, 0.8f);
		tiles.AddComponent<SkyController>();

		GameObject tower = Obj("Tower", null, 0, 0, 20);
		// Four tiles are stacked 512 units apart (at y 0, 512, 1024 and 1536), each stretched 8
		// times in y.
		for (int i = 0; i < 4; i++) Sprite("Tile" + i, tower.transform, 0, i * 512f, 0, 8f);
		tower.AddComponent<VerticalTileGenerator>();

		GameObject clouds = Obj("Clouds", null, 0, 0, 60);
		clouds.AddComponent<ObjectPool>();
		// `objectPrefabs` and `amountToBuffer` are read as parallel arrays: here, 6 copies of the
		// cloud prefab.
		clouds.GetComponent<ObjectPool>().objectPrefabs = new[] { _cloud };
		clouds.GetComponent<ObjectPool>().amountToBuffer = new[] { 6 };
		clouds.AddComponent<AreaGenerator>();
	}

	private static void BuildPlayer(GameObject player)
	{
		Transform tf = player.transform;
		player.AddComponent<tk2dSprite>();
		player.AddComponent<tk2dSpriteAnimator>();
		// The clone trail uses the trail prefab from `MakePrefabs`, with three clones.
		tk2dCloneTrailController trail = player.AddComponent<tk2dCloneTrailController>();
		trail.childPrefab = _trail;
		trail.numTrails = 3;
		trail.speedMult = 0.01f;
		trail.elasticity = 0.5f;
		// The power wave is a child of the player, with a 60-unit circle and a rigidbody. Its
		// blast grows to scale 10 over 0.6 seconds, and the controller gets it through
		// `powerWave`.
		GameObject wave = Sprite("PowerWave", tf, 0, 0);
		wave.AddComponent<CircleCollider2D>().radius = 60f;
		wave.AddComponent<Rigidbody2D>();
		RadialBlast blast = wave.AddComponent<RadialBlast>();
		blast.finalScale = 10f;
		blast.lifeTime = 0.6f;
		PlayerController pc = player.AddComponent<PlayerController>();
		pc.explosionParticleSystem = Obj("Explosion", tf).AddComponent<ParticleSystem>();
		pc.powerParticleSystem = Obj("PowerParticles", tf).AddComponent<ParticleSystem>();
		pc.abilityParticleSystem = Obj("AbilityParticles", tf).AddComponent<ParticleSystem>();
		pc.dashParticleSystem = Obj("DashParticles", tf).AddComponent<ParticleSystem>();
		pc.dashGlowParticleSystem = Obj("DashGlow", tf).AddComponent<ParticleSystem>();
		pc.powerWave = blast;
	}

	private static void BuildMinions()
	{
		GameObject minions = Obj("Minions");
		MinionsController mc = minions.AddComponent<MinionsController>();
		// The pool is read back, not added. The arrays below need `GetComponent` to return one
		// once `MinionsController` is on the object.
		ObjectPool pool = minions.GetComponent<ObjectPool>();
		pool.objectPrefabs = new[] { _enemyBasic, _enemyRotator, _enemySuper, _enemyFlying, _bossBullet, _nemesisBullet };
		// Matched by index to the prefabs above: 4 basic, 2 rotator, 2 super, 2 flying and 4 of
		// each bullet kind, 18 in all.
		pool.amountToBuffer = new[] { 4, 2, 2, 2, 4, 4 };
		mc.boss = BigEnemy<BossEnemy>("Boss");
		mc.nemesis = BigEnemy<NemesisEnemy>("Nemesis");
	}

	/// <summary>
	/// Boss and nemesis share this shape: a sprite stretched 3 times in y, three blood hit effects
	/// and seven sequence indicators. Each indicator has indicator, back and fireball sprites. The
	/// behaviour is added after all of these children.
	/// </summary>
	private static T BigEnemy<T>(string name) where T : BigEnemy
	{
		GameObject go = Sprite(name, null, 0, 0, 0, 3f);
		go.AddComponent<tk2dSpriteAnimator>();
		for (int i = 0; i < 3; i++) Sprite("Blood" + i, go.transform, 0, 0).AddComponent<HitEffect>();
		for (int i = 0; i < 7; i++)
		{
			GameObject ind = Obj("SequenceIndicator" + i, go.transform);
			Sprite("Indicator", ind.transform, 0, 0);
			Sprite("IndicatorBack", ind.transform, 0, 0);
			Sprite("Fireball", ind.transform, 0, 0);
			ind.AddComponent<BossInputIndicator>();
		}
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Tip `i` gets the tip type `(eTipType)i`, so the order of the texts must follow the enum's
	/// order. For example, `Tip3` gets `(eTipType)3` and the red-arrow text.
	/// </summary>
	private static void BuildTips(Transform view)
	{
		GameObject tips = Obj("Tips", view, 0, 0, 2);
		string[] texts =
		{
			"Tap to dash up\nand earn points!",
			"Swipe the way\nthe arrow points!",
			"Rotating arrows turn:\nswipe where they point!",
			"Red arrows: swipe\nthe OPPOSITE way!",
			"Power up ready!\nPress the power button!",
			"A boss! Memorize its arrows,\nthen swipe them back.\nTap to go on!"
		};
		List<GameTip> list = new List<GameTip>();
		for (int i = 0; i < texts.Length; i++)
		{
			GameObject tip = Obj("Tip" + i, tips.transform, 0, 100);
			Text("TipText" + i, tip.transform, 0, 0, texts[i]);
			Sprite("TipBack" + i, tip.transform, 0, 0);
			GameTip gt = tip.AddComponent<GameTip>();
			gt.data = new TipData { type = (eTipType)i };
			list.Add(gt);
		}
		// The controller is given the tips as an array, in index order.
		tips.AddComponent<TipsController>().gameTips = list.ToArray();
	}

	private static GameObject BuildUI(Transform view)
	{
		GameObject ui = Obj("UI", view, 0, 0, 1);
		Transform root = ui.transform;

		GameObject box = Obj("MessageBox", root, 0, 150);
		Text("MessageText", box.transform, 0, 0, "");
		Sprite("MessageBack", box.transform, 0, 0);
		box.AddComponent<MessageBox>();
		// The demo text and the purchase background are made here but handed to `UIController`
		// only after the screens are built.
		GameObject demo = Text("DemoText", root, 0, -420, "DEMO").gameObject;
		GameObject purchase = Sprite("PurchaseBackground", root, 0, 0);

		GameObject main = Obj("MainMenu", root);
		Text("Title", main.transform, 0, 250, "MAIN MENU");
		Button("Play", main.transform, 0, 100, ui, "PlayGame");
		Button("Store", main.transform, 0, 0, ui, "ShowUnlockables");
		Button("Leaderboards", main.transform, -150, -100, ui, "ShowBoards");
		Button("Achievements", main.transform, 150, -100, ui, "ShowAchievements");
		GameObject removeAds = Button("RemoveAds", main.transform, 0, -200, ui, "RemoveAds").gameObject;
		Button("Restore", main.transform, -150, -300, ui, "RestoreTransactions");
		Button("ResetAchievements", main.transform, 150, -300, ui, "ResetAchievements");
		// All three sound buttons share one position. Their tags tell them apart.
		Button("SoundOn", main.transform, 200, 350, ui, "FxOnly").tag = "SoundButtonON";
		Button("MusicOff", main.transform, 200, 350, ui, "NoSound").tag = "SoundMusicOFF";
		Button("SoundOff", main.transform, 200, 350, ui, "AllSound").tag = "SoundButtonOFF";
		UIMainMenu uiMain = main.AddComponent<UIMainMenu>();
		uiMain.screenType = eUIScreenType.MAIN;
		uiMain.outPos = OutPos;
		uiMain.removeAdsButton = removeAds;

		// The screens are built in this order, and all before `UIController` is added to their
		// parent.
		BuildGameScreen(root);
		BuildEndScreen(root, ui);
		BuildStore(root, ui);

		UIController controller = ui.AddComponent<UIController>();
		controller.demoText = demo;
		controller.backgroundPurchase = purchase;
		Obj("FPS", root, -220, 360).AddComponent<FPSCounter>();
		GameObject input = Obj("InputDisplay", root, 220, 300);
		// One sprite for each of the four swipes and for a tap, all children of the input display.
		foreach (string n in new[] { "swipeU", "swipeD", "swipeL", "swipeR", "click" }) Sprite(n, input.transform, 0, 0);
		input.AddComponent<InputDisplay>();
		return ui;
	}

	private static void BuildGameScreen(Transform root)
	{
		GameObject game = Obj("GameUI", root);
		Transform tf = game.transform;
		// The points bobble pool holds 8 copies of the bobble prefab.
		game.AddComponent<ObjectPool>().objectPrefabs = new[] { _bobble };
		game.GetComponent<ObjectPool>().amountToBuffer = new[] { 8 };
		Text("PointsText", tf, 0, 380, "0");
		Sprite("Background_death", tf, 0, 0);
		GameObject deathText = Obj("Text_death", tf, 0, 60);
		DualText dual = deathText.AddComponent<DualText>();
		dual.textFront = Text("DeathTextFront", deathText.transform, 0, 0, "");
		// The back text is offset by (2, -2) from the front one, like the store title and its
		// shadow.
		dual.textBack = Text("DeathTextBack", deathText.transform, 2, -2, "");
		Text("TextBoxGameUI", tf, 0, 200, "");
		Sprite("BossWarning", tf, 0, 300);
		GameObject bobbles = Obj("Bobbles", tf, 0, 300);
		// The power button messages this same object, so the click reaches the `UIGame` added
		// further down.
		tk2dUIItem power = Button("PowerButton", tf, 0, -330, game, "OnPowerButtonClicked");
		GameObject blast = Sprite("PowerBlast", tf, 0, -330);
		RadialBlast rb = blast.AddComponent<RadialBlast>();
		rb.finalScale = 3f;
		rb.lifeTime = 0.5f;
		// The power bar is the one `GameHost.Show` reads to print the power bar percentage.
		VariationBar powerBar = Bar<VariationBar>("PowerBar", tf, -200, -380);
		powerBar.variationType = eVariationType.INCREASE;
		GameObject dashContainer = Obj("DashBarContainer", tf, 0, -300);
		DashBarController dash = Obj("DashBar", dashContainer.transform).AddComponent<DashBarController>();
		// The dash bar gets its restart time, start points and its on and off colours.
		dash.restartPointTime = 1.5f;
		dash.startPoints = 3;
		dash.onColor = Color.green;
		dash.offColor = Color.red;
		VariationBar pushBar = Bar<VariationBar>("PushBar", tf, 200, -380);
		pushBar.variableSpeed = 0.2f;
		DotsMeter lives = Obj("LifeMeter", tf, -200, 380).AddComponent<DotsMeter>();

		GameObject revive = Obj("Revive", tf, 0, 0);
		UIReviveContainer reviveContainer = revive.AddComponent<UIReviveContainer>();
		reviveContainer.bar = Bar<VariationBar>("ReviveBar", revive.transform, 0, -60);
		// Both revive buttons send to the revive object, whose `UIReviveContainer` was added just
		// above.
		reviveContainer.buttonSp = Button("ReviveButton", revive.transform, 0, 0, revive, "ReviveClick").GetComponent<tk2dBaseSprite>();
		reviveContainer.quitButton = Button("EndGame", revive.transform, 0, -150, revive, "EndGameNow").gameObject;

		// The pause screen sits at z -1 under the game screen.
		GameObject pause = Obj("PauseScreen", tf, 0, 0, -1);
		UIGamePauseScreen pauseScreen = pause.AddComponent<UIGamePauseScreen>();
		pauseScreen.background = Sprite("PauseBackground", pause.transform, 0, 0);
		pauseScreen.countText = Text("CountText", pause.transform, 0, 0, "");
		GameObject container = Obj("PauseMenu", pause.transform);
		pauseScreen.uiscreenContainer = container;
		Text("PausedText", container.transform, 0, 250, "Paused");
		pauseScreen.descriptionText = Text("AbilityText", container.transform, 0, 120, "");
		GameObject skin = Sprite("PauseSkin", container.transform, 0, 0);
		pauseScreen.skinSprite = skin.AddComponent<tk2dSpriteAnimator>();
		Button("Resume", container.transform, 0, -120, pause, "ResumeGame");
		Button("Quit", container.transform, 0, -220, pause, "UnpauseAndQuit");

		// `UIGame` is added once every child it is given below exists. Its fields get the
		// references kept by the calls above.
		UIGame uiGame = game.AddComponent<UIGame>();
		uiGame.screenType = eUIScreenType.IN_GAME;
		uiGame.outPos = OutPos;
		uiGame.powerButton = power;
		uiGame.powerBlast = rb;
		uiGame.pointsBobbleContainer = bobbles.transform;
		uiGame.powerOnColor = Color.green;
		uiGame.powerOffColor = Color.white;
		uiGame.pauseScreen = pauseScreen;
		uiGame.powerBar = powerBar;
		uiGame.DashBarContainer = dashContainer;
		uiGame.dashBar = dash;
		uiGame.pushBar = pushBar;
		uiGame.lifeMeter = lives;
		uiGame.reviveScreen = reviveContainer;
		// Left empty here, then filled in `Build` once the Pause button exists.
		uiGame.spritesToHide = new Renderer[0];
	}

	private static void BuildEndScreen(Transform root, GameObject ui)
	{
		GameObject end = Obj("EndScreen", root);
		Transform tf = end.transform;
		GameObject scores = Obj("Scores", tf, 0, 200);
		Text("ScoreValue", scores.transform, 0, 0, "");
		Text("HighscoreValue", scores.transform, 0, -60, "");
		Text("LevelValue", scores.transform, 0, 60, "");
		scores.AddComponent<ScoreTextContainer>();
		GameObject hint = Obj("DeathHint", tf, 0, -20);
		Text("Description", hint.transform, 0, -40, "");
		Sprite("HintAnim", hint.transform, 0, 40).AddComponent<tk2dSpriteAnimator>();
		DeathHitController hints = hint.AddComponent<DeathHitController>();
		// Hints are keyed by enemy class name. The "SuperEnemy" prefab is listed as "SpecialEnemy"
		// because that is its class.
		hints.hintData = new[]
		{
			new DeathHintData { classMame = "BasicEnemy", description = "hint_basic" },
			new DeathHintData { classMame = "RotatorEnemy", description = "hint_rotator" },
			new DeathHintData { classMame = "SpecialEnemy", description = "hint_special" },
			new DeathHintData { classMame = "FlyingEnemy", description = "hint_flying" },
			new DeathHintData { classMame = "BossMinionEnemy", description = "hint_boss" }
		};
		// Replay and Menu send to the UI root, like the main menu buttons do.
		Button("Replay", tf, -120, -250, ui, "PlayGame");
		Button("Menu", tf, 120, -250, ui, "MainMenu");
		UIEndScreen screen = end.AddComponent<UIEndScreen>();
		screen.screenType = eUIScreenType.ENDGAME;
		screen.outPos = OutPos;
		screen.subdeathText = Text("HeightText", tf, 0, 100, "");
		screen.deathHintController = hints;
	}

	private static void BuildStore(Transform root, GameObject ui)
	{
		GameObject store = Obj("Store", root);
		Transform tf = store.transform;
		GameObject preview = Sprite("SkinPreview", tf, 0, 150);
		GameObject level = Obj("Level", tf, 0, 60);
		Text("LevelText", level.transform, 0, 0, "");
		Sprite("ShieldON", level.transform, -40, 0);
		Sprite("ShieldOFF", level.transform, -40, 0);
		// The level bar is the only tiled sprite built here. `SimpleTiledBar` is added on top of
		// it.
		GameObject levelBar = Sprite("LevelBar", level.transform, 60, 0, 0, 1f, true);
		LevelIndicator indicator = level.AddComponent<LevelIndicator>();
		indicator.levelProgressBar = levelBar.AddComponent<SimpleTiledBar>();
		indicator.levelBackBarSprite = Sprite("LevelBarBack", level.transform, 60, 0).GetComponent<tk2dBaseSprite>();
		SimpleBar reqBar = Bar<SimpleBar>("ReqBar", tf, 0, -80);
		GameObject buy = Button("Buy", tf, -120, -180, store, "BuySkin").gameObject;
		GameObject equip = Button("Equip", tf, 120, -180, store, "Equip").gameObject;
		Button("Prev", tf, -220, 150, store, "PrevSkin");
		Button("Next", tf, 220, 150, store, "NextSkin");
		Button("Products", tf, -120, -280, store, "IAPBuy");
		Button("Back", tf, 120, -280, ui, "ShowMain");
		// The store's behaviour is added after its parts, which are then wired into its fields.
		UIStoreContainer s = store.AddComponent<UIStoreContainer>();
		s.screenType = eUIScreenType.STORE;
		s.outPos = OutPos;
		s.equippableColor = Color.green;
		s.lockedColor = Color.red;
		s.sprite = preview.AddComponent<tk2dSpriteAnimator>();
		s.title = Text("SkinTitle", tf, 0, 300, "");
		s.title2 = Text("SkinTitleShadow", tf, 2, 298, "");
		s.conditionLabel = Text("ConditionLabel", tf, 0, 0, "");
		s.valueLabel = Text("ValueLabel", tf, 0, -40, "");
		s.requirementText = Text("RequirementText", tf, 0, -110, "");
		s.abilityText = Text("AbilityText", tf, 0, 230, "");
		s.levelIndicator = indicator;
		s.reqBar = reqBar;
		s.buyButton = buy;
		s.equipButton = equip;
		s.equipButtonText = Text("EquipText", equip.transform, 0, 0, "");
	}

	/// <summary>
	/// A bar is an empty object with a bar sprite and a glow sprite, with the bar behaviour added
	/// after them.
	/// </summary>
	private static T Bar<T>(string name, Transform parent, float x, float y) where T : SimpleBar
	{
		GameObject go = Obj(name, parent, x, y);
		Sprite("Bar", go.transform, 0, 0);
		Sprite("BarGlow", go.transform, 0, 0);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Every skin is added to the same object, the `DataManager` one passed in `Build`, so they are
	/// told apart by the values set here.
	/// </summary>
	private static void Skin<T>(GameObject go, string title, int order, eUnlockMode mode, int value, eSkinAbility ability) where T : SkinAchievement
	{
		T skin = go.AddComponent<T>();
		skin.Title = title;
		skin.IconId = "skin" + order;
		skin.OrderInList = order;
		skin.unlockMode = mode;
		skin.unlockVal = value;
		skin.ability = ability;
	}

	/// <summary>
	/// The parent is set before the position, so x, y and z count from the parent. Without a parent
	/// they are world coordinates.
	/// </summary>
	private static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// `tiled` chooses a tiled sprite over a plain one. Only the y scale can change, since x and z
	/// stay at 1.
	/// </summary>
	private static GameObject Sprite(string name, Transform parent, float x, float y, float z = 0, float scaleY = 1f, bool tiled = false)
	{
		GameObject go = Obj(name, parent, x, y, z);
		tk2dBaseSprite sp = tiled ? (tk2dBaseSprite)go.AddComponent<tk2dTiledSprite>() : go.AddComponent<tk2dSprite>();
		sp.scale = new Vector3(1f, scaleY, 1f);
		return go;
	}

	/// <summary>
	/// Every text in the scene is made here, so `GameHost.Show` finds them all as `tk2dTextMesh`
	/// objects.
	/// </summary>
	private static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		tk2dTextMesh mesh = Obj(name, parent, x, y).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// Each button sends the named method to `target` when clicked, and is added to `Buttons`.
	/// `GameHost` finds a button by its object name, ignoring case, and takes the first one on
	/// screen.
	/// </summary>
	private static tk2dUIItem Button(string name, Transform parent, float x, float y, GameObject target, string method)
	{
		GameObject go = Sprite(name, parent, x, y);
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		Buttons.Add(item);
		return item;
	}
}
