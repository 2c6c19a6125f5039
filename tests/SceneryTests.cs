/*
 * Builds scenery, effect and developer-display components on bare game objects and checks where
 * they put things after a number of frames. The later tests use GameWith to run the whole game in
 * this process with level settings changed and drive it with host.Run commands. They then inspect
 * engine objects and static state such as GameManager, DataManager and IAP directly. Because the
 * tests share static engine state, they run in the Engine collection.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The scenery, effects, developer displays and settings.</summary>
[Collection("Engine")]
public class SceneryTests
{
	[Fact]
	public void BackgroundTakesANewSkinEachTimeAndWeatherLowersTheMoon()
	{
		EngineScene.Fresh();
		GameObject go = new GameObject("Background");
		BackgroundController bg = go.AddComponent<BackgroundController>();
		// Disabled so that only the explicit SetNewBackground calls change the skin.
		bg.enabled = false;
		bg.backgroundBaseNames = new[] { "skin1", "skin2" };
		bg.frontSprite = EngineScene.Sprite("Front", go.transform).GetComponent<tk2dSprite>();
		bg.midSprite = EngineScene.Sprite("Mid", go.transform).GetComponent<tk2dSprite>();
		bg.backSprite = EngineScene.Sprite("Back", go.transform).GetComponent<tk2dSprite>();
		bg.skySprite = EngineScene.Sprite("Sky", go.transform).GetComponent<tk2dSprite>();
		bg.moon = new GameObject("Moon").transform;
		ParticleSystem rain = new GameObject("Rain").AddComponent<ParticleSystem>();
		// A skin is either clear or rain, and only the rain skin has a particle system.
		bg.weatherList = new[] { new WeatherSkin { skinName = "clear" }, new WeatherSkin { skinName = "rain", weatherPS = rain } };
		string previous = null;
		for (int i = 0; i < 6; i++)
		{
			// Each call picks a base name other than the last one, so with two names the front
			// sprite alternates and never repeats.
			bg.SetNewBackground();
			string front = bg.frontSprite.spriteName;
			Assert.Matches("^skin[12]_front$", front);
			Assert.NotEqual(previous, front);
			previous = front;
			bool raining = bg.skySprite.spriteName == "rain";
			// Rain lowers the moon to y 14 and starts the rain particles. Clear weather keeps the
			// moon at 55 with the particles off.
			Assert.Equal(raining ? 14f : 55f, bg.moon.localPosition.y);
			Assert.Equal(raining, rain.gameObject.activeSelf);
			if (raining) Assert.True(rain.isPlaying);
		}
		// With one base name, the weather stays clear on every call.
		bg.backgroundBaseNames = new[] { "skin3" };
		for (int i = 0; i < 4; i++)
		{
			bg.SetNewBackground();
			Assert.Equal("clear", bg.skySprite.spriteName);
		}
	}

	[Fact]
	public void SkyTilesStackUpInShadesOfOneColourAndTheBackgroundTakesOne()
	{
		EngineScene.Fresh();
		tk2dSprite far = EngineScene.Sprite("Far").GetComponent<tk2dSprite>();
		far.gameObject.tag = "Background";
		far.color = new Color(1, 1, 1, 0.5f);
		GameObject sky = new GameObject("Sky");
		// Inactive while the components are added, so both wake together on SetActive(true) with
		// their fields already set.
		sky.SetActive(false);
		EngineScene.Sprite("Child", sky.transform);
		ColorTileGenerator tiles = sky.AddComponent<ColorTileGenerator>();
		tiles.colors = new[] { new Color(0.2f, 0.3f, 0.6f) };
		tiles.colorVRange = new Vector2(0.2f, 0.8f);
		sky.AddComponent<SkyController>();
		sky.SetActive(true);
		EngineScene.Frames(1);
		// There are fifteen tiles: child 0 sits at -480 and child 14 at -480 + 14 * 56 = 304, a
		// step of 56.
		Assert.Equal(15, sky.transform.childCount);
		Assert.Equal(-480f, sky.transform.GetChild(0).localPosition.y);
		Assert.Equal(-480f + 14 * 56, sky.transform.GetChild(14).localPosition.y);
		// Lightness starts at the top of colorVRange, 0.8, and is lower at tile 14.
		Assert.Equal(0.8f, HSLColor.FromRGBA(tiles.activeColors[0]).l, 3);
		Assert.True(HSLColor.FromRGBA(tiles.activeColors[14]).l < HSLColor.FromRGBA(tiles.activeColors[0]).l);
		Color expected = tiles.activeColors[5];
		// The sprite tagged Background takes the colour of tile 5 but keeps its own alpha of 0.5.
		Assert.Equal(new Color(expected.r, expected.g, expected.b, 0.5f), far.color);
	}

	[Fact]
	public void TowerTilesLeftBelowAreStackedOnTopAsTheCameraClimbs()
	{
		Camera cam = EngineScene.Fresh();
		GameObject tower = new GameObject("Tower");
		// Four tiles are placed 512 apart, from y 0 to 1536.
		for (int i = 0; i < 4; i++) EngineScene.Sprite("Tile" + i, tower.transform, 0, i * 512).GetComponent<tk2dSprite>().scale = new Vector3(1, 8, 1);
		tower.AddComponent<VerticalTileGenerator>();
		// With the camera at 2000, the tiles at 0 and 512 are left below and move to 2048 and
		// 2560, above the highest.
		cam.transform.localPosition = new Vector3(0, 2000, -10);
		EngineScene.Frames(1);
		List<float> ys = new List<float>();
		foreach (Transform t in tower.transform) ys.Add(t.localPosition.y);
		ys.Sort();
		Assert.Equal(new[] { 1024f, 1536f, 2048f, 2560f }, ys);
	}

	[Fact]
	public void CloudsFillTheViewAndThoseLeftBelowComeBackAboveWithANewLook()
	{
		Camera cam = EngineScene.Fresh();
		GameObject cloud = EngineScene.Prefab("Cloud", go =>
		{
			go.AddComponent<tk2dSprite>();
			go.AddComponent<ChangeAlphaOnEnable>();
			go.AddComponent<HoverBehavior>().hoverRadius = 2f;
		});
		GameObject area = new GameObject("Clouds");
		area.SetActive(false);
		ObjectPool pool = area.AddComponent<ObjectPool>();
		pool.objectPrefabs = new[] { cloud };
		// Three clouds are buffered but four are wanted on screen, so one more than the buffer is
		// in use.
		pool.amountToBuffer = new[] { 3 };
		area.AddComponent<AreaGenerator>().startChildOnScreen = 4;
		area.SetActive(true);
		EngineScene.Frames(1);
		List<tk2dSprite> clouds = new List<tk2dSprite>(Object.FindObjectsOfType<tk2dSprite>());
		Assert.Equal(4, clouds.Count);
		// Start positions lie within the view around camera y 0.
		Assert.All(clouds, c => Assert.InRange(c.transform.localPosition.y, -490f, 490f));
		Vector3 before = clouds[0].transform.localPosition;
		EngineScene.Frames(30);
		// HoverBehavior keeps each cloud moving.
		Assert.NotEqual(before, clouds[0].transform.localPosition);
		// At camera y 3000, all four clouds are brought up into 3470 to 3890, and at least one has
		// an alpha below 1.
		cam.transform.localPosition = new Vector3(0, 3000, -10);
		EngineScene.Frames(2);
		clouds = new List<tk2dSprite>(Object.FindObjectsOfType<tk2dSprite>());
		Assert.Equal(4, clouds.Count);
		Assert.All(clouds, c => Assert.InRange(c.transform.localPosition.y, 3470f, 3890f));
		Assert.Contains(clouds, c => c.color.a < 1f);
	}

	[Fact]
	public void ParallaxLayersFollowTheCameraByTheirDepthAndStartRelativePosSitsAtTheViewEdge()
	{
		Camera cam = EngineScene.Fresh();
		GameObject layer = new GameObject("Layer");
		layer.transform.localPosition = new Vector3(0, 0, 90);
		layer.AddComponent<ParallaxMovement>();
		EngineScene.Frames(1);
		cam.transform.localPosition = new Vector3(50, 100, -10);
		EngineScene.Frames(1);
		// The camera moved by (50,100), so the layer at depth 90 moves a tenth of that, to (5,10),
		// and keeps its z.
		Assert.Equal(new Vector3(5, 10, 90), layer.transform.localPosition);
		GameObject top = new GameObject("Top");
		top.SetActive(false);
		top.AddComponent<StartRelativePos>().y_var = -40f;
		top.SetActive(true);
		// The camera's y of 100, plus half the view height of 480, plus y_var -40 gives 540.
		Assert.Equal(100 + 480 - 40, top.transform.localPosition.y);
		// A layer under a raised parent moves by the same amount from where it stands.
		GameObject raised = new GameObject("Raised");
		raised.transform.localPosition = new Vector3(0, 300, 0);
		GameObject child = new GameObject("Child");
		child.transform.parent = raised.transform;
		child.transform.localPosition = new Vector3(0, 0, 90);
		child.AddComponent<ParallaxMovement>();
		EngineScene.Frames(1);
		cam.transform.localPosition = new Vector3(50, 200, -10);
		EngineScene.Frames(1);
		// The child started when the camera was at (50,100), so only the later rise of 100 in y
		// counts. It moves 10 up from its own start and 0 across.
		Assert.Equal(new Vector3(0, 10, 90), child.transform.localPosition);
	}

	[Fact]
	public void MoveBackgroundScrollsItsTexture()
	{
		EngineScene.Fresh();
		MoveBackground scroll = EngineScene.Sprite("Sky").AddComponent<MoveBackground>();
		scroll.speed = 0.5f;
		EngineScene.Frames(60);
		// At speed 0.5, 60 frames move the texture offset by 0.5 in y.
		Assert.Equal(0.5f, scroll.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 2);
	}

	[Fact]
	public void TrailClonesFollowOnlyWhileEnabledAndLagBehindAMove()
	{
		EngineScene.Fresh();
		GameObject trailPrefab = EngineScene.Prefab("Trail", go => go.AddComponent<tk2dSprite>());
		GameObject tower = new GameObject("Tower");
		// The tower is raised so the player's world and local positions differ.
		tower.transform.localPosition = new Vector3(0, 500, 0);
		GameObject player = EngineScene.Sprite("Player", tower.transform);
		// Inactive so the trail's settings are in place before it wakes and makes its clones.
		player.SetActive(false);
		tk2dCloneTrailController trail = player.AddComponent<tk2dCloneTrailController>();
		trail.childPrefab = trailPrefab;
		trail.numTrails = 3;
		trail.speedMult = 0.01f;
		trail.elasticity = 1f;
		player.SetActive(true);
		// Three clones are made as children of the player.
		Assert.Equal(3, player.transform.childCount);
		trail.enabled = false;
		// While the trail is disabled no clone is active, so the only sprite found is the player's
		// own. GetComponentsInChildren skips inactive objects by default.
		Assert.All(player.GetComponentsInChildren<tk2dSprite>(), s => Assert.Same(player, s.gameObject));
		trail.enabled = true;
		player.transform.localPosition = new Vector3(0, 60, 0);
		EngineScene.Frames(1);
		// Enabled again, the three clones show alongside the player.
		Assert.Equal(4, player.GetComponentsInChildren<tk2dSprite>().Length);
		// After the move, child 2 is expected at x 2 * 3600 * 0.01 = 72 with an alpha of one
		// third.
		Assert.Equal(2 * 3600 * 0.01f, player.transform.GetChild(2).localPosition.x, 1);
		Assert.Equal(1f / 3f, player.transform.GetChild(2).GetComponent<tk2dSprite>().color.a, 3);
	}

	[Fact]
	public void HitFlashAndShakeEffectsShowThenSettle()
	{
		Camera cam = EngineScene.Fresh();
		HitEffect hit = EngineScene.Sprite("Blood").AddComponent<HitEffect>();
		// The hit effect is still visible after 30 frames and has turned itself off within 70.
		hit.Show();
		EngineScene.Frames(30);
		Assert.True(hit.gameObject.activeSelf);
		EngineScene.Frames(40);
		Assert.False(hit.gameObject.activeSelf);

		FlashEffect flash = EngineScene.Sprite("Flash").AddComponent<FlashEffect>();
		Renderer flashRenderer = flash.GetComponent<Renderer>();
		// The flash turns its renderer on at once, fades within 10 frames and is off again within
		// 30.
		flash.Show();
		Assert.True(flashRenderer.enabled);
		EngineScene.Frames(10);
		Assert.True(flash.GetComponent<tk2dSprite>().color.a < 1f);
		EngineScene.Frames(20);
		Assert.False(flashRenderer.enabled);

		ShakeIt shake = cam.gameObject.AddComponent<ShakeIt>();
		// With forcePosOnFinish set, the camera is expected within 0.4 of x 0 once the shake ends.
		shake.forcePosOnFinish = true;
		EngineScene.Frames(1);
		shake.StartShaking(0.5f, 40f, 8f, eShakeAxis.X_AXIS);
		float furthest = 0;
		for (int i = 0; i < 30; i++)
		{
			EngineScene.Frames(1);
			furthest = Mathf.Max(furthest, Mathf.Abs(cam.transform.position.x));
		}
		// The shake stays on the X axis, and its furthest reach over 30 frames lies between 4 and
		// 8.
		Assert.InRange(furthest, 4f, 8f);
		EngineScene.Frames(60);
		Assert.InRange(cam.transform.position.x, -0.4f, 0.4f);

		// A shake made at run time, with the editor's defaults never set, starts at rest, settles and can be stopped.
		GameObject foreground = EngineScene.Sprite("Foreground", null, 0, 100);
		ShakeIt settle = foreground.AddComponent<ShakeIt>();
		EngineScene.Frames(1);
		settle.StartShaking(0.2f, 40f, 8f);
		EngineScene.Frames(1);
		// Right after starting, the foreground stays within 2 of its height of 100.
		Assert.InRange(foreground.transform.position.y, 98f, 102f);
		EngineScene.Frames(60);
		Assert.Equal(100f, foreground.transform.position.y);
		// A shake given only a duration is stopped after 3 frames, and StopShaking puts the object
		// back at 100 at once.
		settle.StartShaking(5f);
		EngineScene.Frames(3);
		settle.StopShaking();
		Assert.Equal(100f, foreground.transform.position.y);
	}

	[Fact]
	public void APointsBobbleRisesAndGoesBackToItsPoolOnce()
	{
		EngineScene.Fresh();
		GameObject go = new GameObject("Bobble");
		go.AddComponent<tk2dTextMesh>();
		EngineScene.Sprite("Back", go.transform);
		BobbleObject bobble = go.AddComponent<BobbleObject>();
		bobble.states = new[] { new BobbleState { color = Color.white, scale = 1f } };
		int returned = 0;
		bobble.onReturnToPool.AddListener += a => returned++;
		// The bobble rises to the given end position and returns to its pool exactly once within
		// 150 frames.
		bobble.ShowBobble("+50", Vector3.zero, new Vector3(0, 40, 0), 0);
		EngineScene.Frames(150);
		Assert.Equal(new Vector3(0, 40, 0), go.transform.localPosition);
		Assert.Equal(1, returned);
	}

	[Fact]
	public void AnArrowShownAgainWhileHidingStaysShown()
	{
		EngineScene.Fresh();
		GameObject go = new GameObject("Arrow");
		EngineScene.Sprite("Indicator", go.transform);
		EngineScene.Sprite("IndicatorBack", go.transform);
		InputIndicator arrow = go.AddComponent<InputIndicator>();
		// When shown again 10 frames into hiding, the arrow must end visible at its full 1.7 scale
		// instead of the hide finishing later.
		arrow.Hide(true);
		EngineScene.Frames(10);
		arrow.ShowDetection(true);
		EngineScene.Frames(60);
		Assert.True(arrow.fronSprite.GetComponent<Renderer>().enabled);
		Assert.Equal(1.7f, go.transform.localScale.x, 2);
	}

	[Fact]
	public void ASingletonLookedUpBeforeItWakesKeepsItsObject()
	{
		EngineScene.Fresh();
		DebugText early = null;
		// sceneBuilder runs while the level loads, so Instance is looked up right after the
		// component is added.
		Engine.sceneBuilder = level =>
		{
			new GameObject("Debug").AddComponent<DebugText>();
			early = DebugText.Instance;
		};
		Engine.LoadLevelNow(0);
		EngineScene.Frames(2);
		Assert.NotNull(early);
		// The early lookup must return the same instance that is kept, and the Debug object must
		// still exist.
		Assert.Same(early, DebugText.Instance);
		Assert.NotNull(GameObject.Find("Debug"));
	}

	[Fact]
	public void FpsCounterShowsTheFrameRate()
	{
		EngineScene.Fresh();
		GameObject fps = new GameObject("FPS");
		// FPSCounter is looked up by name in the game's assembly and added by type.
		fps.AddComponent(typeof(GameHost).Assembly.GetType("FPSCounter"));
		tk2dTextMesh label = fps.GetComponent<tk2dTextMesh>();
		EngineScene.Frames(61);
		// After 61 frames the label shows the rate as 60 or 64.
		Assert.Matches("^FPS: (60|64)$", label.text);
	}

	/// <summary>The whole game in this process, with the designer's settings changed and the scene built again.</summary>
	private static GameHost GameWith(System.Action<LevelSettings> settings, string prefs = null)
	{
		// Clears engine state and starts at the menu so each host begins alike.
		Engine.Reset();
		GameManager.state = eGameState.MENU;
		// The default prefs are a save made by SaveFile(0).
		GameHost host = new GameHost(prefs ?? HostRun.SaveFile(0), 7);
		// The settings are applied after the host is built.
		settings(GameSettings.Instance.level);
		host.Run("press Store");
		host.Run("wait 1");
		host.Run("key escape");
		host.Run("wait 1");
		return host;
	}

	[Fact]
	public void InputDisplayLightsTheLastInput()
	{
		GameHost host = GameWith(level => { });
		Transform display = GameObject.Find("InputDisplay").transform;
		host.Run("press Play");
		host.Run("wait 1");
		// Only the arrow of the last input is lit. A tap then lights click and turns swipeL off.
		host.Run("swipe left");
		foreach (string name in new[] { "swipeU", "swipeD", "swipeL", "swipeR", "click" })
			Assert.Equal(name == "swipeL", display.Find(name).GetComponent<Renderer>().enabled);
		host.Run("tap");
		Assert.True(display.Find("click").GetComponent<Renderer>().enabled);
		Assert.False(display.Find("swipeL").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void RestoringPurchasesTheStoreReportsUnlocksTheSkinAndRemovesAdsSoARevivePlaysNoAd()
	{
		GameHost host = GameWith(level => { }, HostRun.SaveFile(0, highScore: 0, kills: 0, bossKills: 0, powerUses: 0));
		Assert.False(((MyAchievement)DataManager.Achievements[Const.ACH_ANDROID_JACK]).Completed);
		// This list is static, so it is cleared in finally to keep the purchases from reaching
		// other tests.
		IAP.androidPurchasedItems.Add(new GooglePurchase { productId = Const.PROD_JACK, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		IAP.androidPurchasedItems.Add(new GooglePurchase { productId = Const.PROD_ANDROID_REMOVEADS, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		try
		{
			host.Run("press Restore");
			host.Run("wait 1");
			Assert.Contains("MessageText: New characters unlocked!", host.Run("show"));
			// After the restore the RemoveAds button is gone, showAds is false and the skin's
			// achievement is completed.
			Assert.DoesNotContain("RemoveAds", host.Run("show"));
			Assert.False(DataManager.Data.showAds);
			Assert.True(((MyAchievement)DataManager.Achievements[Const.ACH_ANDROID_JACK]).Completed);

			// With ads removed, a revive needs no ad.
			host.Run("tap");
			host.Run("press Play");
			host.Run("wait 1");
			string enemy = null;
			// Waits in steps of 0.1, at most 300 times, until an enemy with a direction is shown.
			for (int i = 0; i < 300 && HostRun.Next(enemy ?? string.Empty) == null; i++) enemy = host.Run("wait 0.1") + host.Run("show");
			string way = HostRun.Next(enemy).Item2;
			// Swiping against the enemy's direction loses the life and brings the revive offer.
			host.Run("swipe " + (way == "up" ? "down" : "up"));
			host.Run("wait 1");
			TextWriter stdout = System.Console.Out;
			StringWriter printed = new StringWriter();
			// Console output is captured during the revive, and no line mentioning an interstitial
			// may appear.
			System.Console.SetOut(printed);
			try
			{
				host.Run("press ReviveButton");
				host.Run("wait 0.3");
			}
			finally { System.Console.SetOut(stdout); }
			Assert.Contains("TextBoxGameUI: Last chance!", host.Run("show"));
			Assert.DoesNotContain("interstitial", printed.ToString());
		}
		finally { IAP.androidPurchasedItems.Clear(); }
	}

	[Fact]
	public void LoadingTheSceneUsesNoBossNameAndSignInTakesTheServicesFurtherProgress()
	{
		Engine.Reset();
		GameManager.state = eGameState.MENU;
		GooglePlayGames.PlayGamesPlatform.Activate();
		// Progress reported before the host exists is read by the time it is built, so the skin
		// shows 50.
		Social.ReportProgress(Const.ACH_ANDROID_NEO_HANZO, 50, ok => { });
		new GameHost(HostRun.SaveFile(0, highScore: 0, kills: 0, bossKills: 0, powerUses: 0), 7);
		// Loading the scene alone must leave every boss name's timesChosen at 0.
		Assert.All(GameSettings.Instance.bossNames, b => Assert.Equal(0, b.timesChosen));
		Assert.Equal(50, DataManager.Instance.GetComponent<NeoHanzoSkin>().PercentCompleted);
	}

	[Fact]
	public void GodModeKeepsTheLastLifeWhenEnemiesReachThePlayer()
	{
		// With godMode, 12 seconds unattended still leave the last life.
		GameHost host = GameWith(level => level.godMode = true);
		host.Run("press Play");
		host.Run("wait 1");
		host.Run("tap");
		host.Run("wait 12");
		string s = host.Run("show");
		Assert.Contains("state: IN_GAME", s);
		Assert.DoesNotContain("Game Over", s);
		Assert.Contains("lives: 1", s);
	}

	[Fact]
	public void SlowMotionSettingSlowsTimeWhenARedEnemyDies()
	{
		GameHost host = GameWith(level =>
		{
			level.useSlowMo = true;
			// The only prefab is SuperEnemy, and the loop below looks for a SpecialEnemy among the
			// active minions.
			level.prefabType = new System.Collections.Generic.List<SpawnPrefabData> { new SpawnPrefabData { name = "SuperEnemy", spawnPercent = 1f } };
		});
		SpecialEnemy red = null;
		host.Run("press Play");
		host.Run("wait 1");
		for (int i = 0; i < 300 && red == null; i++)
		{
			host.Run("wait 0.1");
			red = (SpecialEnemy)GameManager.Instance.minionsController.activesListController.list.Find(e => e is SpecialEnemy);
		}
		Assert.NotNull(red);
		// Returning a red enemy as killed sets the time scale to 0.25, and a second later it is
		// back to 1.
		GameManager.Instance.minionsController.ReturnActiveToPool(red, true);
		Assert.Equal(0.25f, Time.timeScale);
		host.Run("wait 1");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AnExpiredDemoQuitsAndShowsItsBanner()
	{
		GameHost host = GameWith(level => level.demoMode = true);
		// With demoMode the host quits at once and shows the DemoText banner.
		Assert.True(host.Quit);
		Assert.True(GameObject.Find("DemoText").activeSelf);
	}
}
