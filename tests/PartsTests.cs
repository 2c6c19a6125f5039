/*
 * Drives the reusable game parts directly through their public calls and checks the numbers they
 * produce, one part per test. Most tests start from EngineScene.Fresh and advance the simulated
 * loop with EngineScene.Frames, so frame counts stand in for elapsed time. Input.Set calls feed
 * pointer events between frames. The Engine collection keeps these tests from running alongside
 * others in that collection. That matters because several parts keep static state, such as
 * TouchController.doubleClickEnabled and TimeController.onTimerEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>The reusable parts, used through their public calls.</summary>
[Collection("Engine")]
public class PartsTests
{
	[Fact]
	public void ProportionValuePicksByWeightAndRefusesProportionsThatDoNotAddUp()
	{
		// A zero proportion is never chosen, so with the other at 1.0 every one of the twenty
		// draws must return "always".
		var sure = new[] { ProportionValue.Create(0.0, "never"), ProportionValue.Create(1.0, "always") };
		for (int i = 0; i < 20; i++) Assert.Equal("always", sure.ChooseByRandom());
		// A list whose proportions are all zero has nothing to pick, so it throws instead of
		// returning a default.
		Assert.Throws<InvalidOperationException>(() => new[] { ProportionValue.Create(0.0, "none") }.ChooseByRandom());
	}

	[Fact]
	public void GameSaveManagerSavesAndLoadsAnyObjectAndReportsMissingOrBrokenData()
	{
		EngineScene.Fresh();
		TipData tip = new TipData { type = eTipType.BOSS_ENEMY, touchType = eTouchType.USER_SWIPE_LEFT, Shown = true };
		// Load reads the same key back through PlayerPrefs, which is why the broken case below can
		// plant text with PlayerPrefs.SetString directly.
		Assert.True(GameSaveManager.Save("tip", tip));
		TipData back;
		Assert.True(GameSaveManager.Load("tip", out back));
		Assert.Equal(eTipType.BOSS_ENEMY, back.type);
		Assert.Equal(eTouchType.USER_SWIPE_LEFT, back.touchType);
		Assert.True(back.Shown);
		// A key never saved gives false and sets the out value to null, so callers must check the
		// result before using the value.
		Assert.False(GameSaveManager.Load("missing", out back));
		Assert.Null(back);
		PlayerPrefs.SetString("broken", "<TipData><type>");
		// Truncated XML under an existing key is also reported as false instead of throwing.
		Assert.False(GameSaveManager.Load("broken", out back));
	}

	private static GameObject Minion(string name)
	{
		// The prefab gets a tk2dSprite so that spawned copies can be found with
		// FindObjectsOfType<tk2dSprite>.
		return EngineScene.Prefab(name, go => go.AddComponent<tk2dSprite>());
	}

	[Fact]
	public void FactorySpawnsOnlyPooledPrefabsAndProbabilityFactoryPicksByWeight()
	{
		EngineScene.Fresh();
		GameObject go = new GameObject("Spawner");
		ObjectPool pool = go.AddComponent<ObjectPool>();
		// Two of each prefab are buffered and the pool is the only source, so at most two Basic
		// copies can appear however often the factory asks.
		pool.objectPrefabs = new[] { Minion("Seeker"), Minion("Basic") };
		pool.amountToBuffer = new[] { 2, 2 };
		ProbabilityFactory factory = go.AddComponent<ProbabilityFactory>();
		factory.prefabDataList = new List<PrefabSpawnData>
		{
			new PrefabSpawnData { prefabName = "Seeker", spawnProbability = 0f },
			new PrefabSpawnData { prefabName = "Basic", spawnProbability = 1f }
		};
		factory.Reset();
		// With an 800 by 600 area, the test expects the left border at x -540 and the top border
		// at z 490.
		factory.UpdateData(0, 2, factory.prefabDataList, 800, 600);
		Assert.Equal(-540f, factory.borderLeft.x);
		Assert.Equal(490f, factory.borderTop.z);
		// One frame passes before spawning starts.
		EngineScene.Frames(1);
		// Three requests meet only two pooled Basic copies, so the third finds nothing to take.
		for (int i = 0; i < 3; i++) factory.AddToStage();
		// Spawned copies are active and have no parent. FindObjectsOfType skips inactive objects,
		// so pooled copies still waiting do not count.
		List<GameObject> spawned = new List<GameObject>(UnityEngine.Object.FindObjectsOfType<tk2dSprite>().Select(s => s.gameObject).Where(o => o.transform.parent == null));
		Assert.Equal(2, spawned.Count);
		Assert.All(spawned, o => Assert.Equal("Basic", o.name));
		// Reset takes everything back off the stage and disables the factory, so no sprite is
		// found afterwards.
		factory.Reset();
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<tk2dSprite>());
		Assert.False(factory.enabled);
	}

	[Fact]
	public void SItemGroupFactoryFiresItsSpawnEventAtIntervalsWithinItsRange()
	{
		EngineScene.Fresh();
		SItemGroupFactory group = new GameObject("Group").AddComponent<SItemGroupFactory>();
		group.minInterval = 0.5f;
		group.maxInterval = 1f;
		List<float> times = new List<float>();
		// The listener records Time.time so the gaps between events can be measured against
		// minInterval and maxInterval.
		group.spawnEvent.AddListener += args => times.Add(Time.time);
		EngineScene.Frames(300);
		// Over 300 frames with gaps of 0.5 to 1, the test accepts between 5 and 11 events, which
		// leaves slack for the first gap.
		Assert.InRange(times.Count, 5, 11);
		// Gaps are checked from the third event on, and the small margins allow for frame
		// rounding.
		for (int i = 2; i < times.Count; i++) Assert.InRange(times[i] - times[i - 1], 0.49f, 1.05f);
	}

	[Fact]
	public void SwipeControllerSendsOneSwipeADragAndClassifiesIt()
	{
		EngineScene.Fresh();
		SwipeController swipes = new GameObject("Swipes").AddComponent<SwipeController>();
		List<Vector2> sent = new List<Vector2>();
		swipes.OnSwipe.AddListener += args => sent.Add((Vector2)args[0]);
		// The press is at (100,100), the pointer moves to (100,40), and the release is there,
		// giving a drag of (0,-60).
		Input.SetMouseDown(new Vector2(100, 100));
		EngineScene.Frames(1);
		Input.SetMousePosition(new Vector2(100, 40));
		EngineScene.Frames(1);
		Input.SetMouseUp(new Vector2(100, 40));
		// The extra frames after the release show that the drag is sent once, not once per frame.
		EngineScene.Frames(3);
		Assert.Single(sent);
		Assert.Equal(SwipeController.USER_SWIPE_DOWN, SwipeController.GetTouchType(sent[0]));
		// NormalizeSwipe keeps only the dominant axis as a unit step, so (0,-60) becomes (0,-1).
		Assert.Equal(new Vector2(0, -1), SwipeController.NormalizeSwipe(sent[0]));
		Assert.Equal(SwipeController.USER_CLICK, SwipeController.GetTouchType(Vector2.zero));
		// Equal axes count as horizontal here, so (5,5) is a right swipe.
		Assert.Equal(SwipeController.USER_SWIPE_RIGHT, SwipeController.GetTouchType(new Vector2(5, 5)));
		// A NaN component gives USER_INVALID instead of a direction.
		Assert.Equal(SwipeController.USER_INVALID, SwipeController.GetTouchType(new Vector2(float.NaN, 1)));
	}

	[Fact]
	public void TouchControllerTellsADoubleTapFromSlowTapsAndFromATapAfterASwipe()
	{
		EngineScene.Fresh();
		TouchController touch = new GameObject("Touch").AddComponent<TouchController>();
		List<eTouchType> sent = new List<eTouchType>();
		touch.OnSwipe.AddListener += args => sent.Add((eTouchType)args[1]);
		// The helper waits the given frames, presses at (100,100), holds for one frame, releases
		// dy higher, then lets one frame pass. A dy of 0 makes it a tap.
		Action<float, int> release = (dy, wait) =>
		{
			EngineScene.Frames(wait);
			Input.SetMouseDown(new Vector2(100, 100));
			EngineScene.Frames(1);
			Input.SetMouseUp(new Vector2(100, 100 + dy));
			EngineScene.Frames(1);
		};
		// doubleClickEnabled is static, so it is switched off again in finally to keep it from
		// reaching later tests.
		TouchController.doubleClickEnabled = true;
		try
		{
			// Three taps 60 frames apart are too slow to pair, so each one is a single click.
			release(0, 60);
			release(0, 60);
			release(0, 60);
			// A tap only 4 frames after the previous one pairs with it into a double click.
			release(0, 4);
			// A 60-unit upward release is a swipe up. It breaks the pairing, so the quick tap
			// after it is a plain click.
			release(60, 60);
			release(0, 4);
		}
		finally { TouchController.doubleClickEnabled = false; }
		Assert.Equal(new[] { eTouchType.USER_CLICK, eTouchType.USER_CLICK, eTouchType.USER_CLICK, eTouchType.USER_DOUBLE_CLICK,
			eTouchType.USER_SWIPE_UP, eTouchType.USER_CLICK }, sent);
	}

	[Fact]
	public void TimeControllerPausesAndResumesGameTime()
	{
		EngineScene.Fresh();
		new GameObject("Time").AddComponent<TimeController>();
		EngineScene.Frames(1);
		List<bool> events = new List<bool>();
		// onTimerEvent is a static event, so the listener is removed again before the assertion
		// and does not outlive the test.
		TimeController.TimerEvent listener = paused => events.Add(paused);
		TimeController.onTimerEvent += listener;
		TimeController.Pause();
		// While paused, the game's own delta time is zero even though the engine clock keeps
		// running.
		Assert.Equal(0f, TimeController.deltaTime);
		TimeController.Resume();
		Assert.Equal(Time.deltaTime, TimeController.deltaTime);
		TimeController.onTimerEvent -= listener;
		Assert.Equal(new[] { true, false }, events);
	}

	/// <summary>
	/// Builds a bar whose child sprite "Bar" has an x scale of scale, the value GetScale reports.
	/// The sprite exists before the bar component is added.
	/// </summary>
	private static T Bar<T>(float scale = 2f) where T : SimpleBar
	{
		GameObject go = new GameObject(typeof(T).Name);
		EngineScene.Sprite("Bar", go.transform).GetComponent<tk2dSprite>().scale = new Vector3(scale, 1, 1);
		return go.AddComponent<T>();
	}

	[Fact]
	public void SimpleBarAddsFractionsOfItselfAndReportsItsLimitsOnce()
	{
		EngineScene.Fresh();
		SimpleBar bar = Bar<SimpleBar>();
		int max = 0, min = 0;
		bar.onMaxReached.AddListener += a => max++;
		bar.onMinReached.AddListener += a => min++;
		// AddValue works in fractions of the full scale, so -0.25 of 2 takes the bar from 2 down
		// to 1.5.
		bar.AddValue(-0.25f);
		Assert.Equal(1.5f, bar.GetScale(), 3);
		// SetValuePercent sets an absolute share, so half of 2 is 1.
		bar.SetValuePercent(0.5);
		Assert.Equal(1f, bar.GetScale(), 3);
		// 1 + 0.8 * 2 would be 2.6, so the bar is clamped to the full 2 and raises onMaxReached.
		// The next 0.1 stays at 2 and raises nothing more.
		bar.AddValue(0.8f);
		bar.AddValue(0.1f);
		Assert.Equal(2f, bar.GetScale());
		Assert.Equal(1, max);
		// -3 empties the bar and raises onMinReached once. A further -0.1 neither goes below 0 nor
		// repeats the event.
		bar.AddValue(-3f);
		bar.AddValue(-0.1f);
		Assert.Equal(0f, bar.GetScale());
		Assert.Equal(1, min);
	}

	[Fact]
	public void VariationBarsDrainOrFillOverTimeAndSegmentBarsRepeatTheirMaximum()
	{
		EngineScene.Fresh();
		VariationBar drain = Bar<VariationBar>();
		// INCREASE drains this bar: it starts full at 2 and loses about half of that per 60 frames
		// at speed 0.5.
		drain.variationType = eVariationType.INCREASE;
		drain.variableSpeed = 0.5f;
		bool emptied = false;
		drain.onMinReached.AddListener += a => emptied = true;
		drain.Run();
		Assert.Equal(2f, drain.GetScale());
		EngineScene.Frames(60);
		Assert.Equal(1f, drain.GetScale(), 1);
		// Another 70 frames are enough to reach zero and raise onMinReached.
		EngineScene.Frames(70);
		Assert.True(emptied);

		VariationBar fill = Bar<VariationBar>();
		// The default direction fills the bar, and at speed 1 it reaches full within 70 frames.
		fill.variableSpeed = 1f;
		bool filled = false;
		fill.onMaxReached.AddListener += a => filled = true;
		fill.Run();
		EngineScene.Frames(70);
		Assert.True(filled);

		SegmentBar segment = Bar<SegmentBar>();
		int maxima = 0;
		segment.onMaxReached.AddListener += a => maxima++;
		// A SegmentBar raises onMaxReached each time a full segment is added, so two full
		// additions give two events.
		segment.AddValue(1f);
		segment.AddValue(1f);
		Assert.Equal(2, maxima);
	}

	[Fact]
	public void ClipSpriteBarMovesItsClipBetweenMinusOneAndItsStart()
	{
		EngineScene.Fresh();
		GameObject go = new GameObject("Clip");
		go.transform.parent = null;
		GameObject sprite = new GameObject("Bar");
		sprite.transform.parent = go.transform;
		sprite.AddComponent<tk2dClippedSprite>();
		ClipSpriteBar bar = go.AddComponent<ClipSpriteBar>();
		bool full = false;
		bar.onMaxReached.AddListener += a => full = true;
		bar.variableSpeed = 2f;
		bar.Run();
		// Run sets the clip to -1, its empty end. At speed 2 it climbs 0.5 in 15 frames and
		// reaches 0 within 45.
		Assert.Equal(-1f, bar.GetScale());
		EngineScene.Frames(15);
		Assert.Equal(-0.5f, bar.GetScale(), 1);
		EngineScene.Frames(30);
		Assert.Equal(0f, bar.GetScale());
		Assert.True(full);
		// Reset leaves a filling bar at its start until Run.
		bool empty = false;
		bar.onMinReached.AddListener += a => empty = true;
		// With INCREASE the bar counts down towards -1. Reset alone must not start it, so
		// onMinReached stays silent until Run.
		bar.variationType = eVariationType.INCREASE;
		bar.Reset();
		EngineScene.Frames(5);
		Assert.False(empty);
		bar.Run();
		EngineScene.Frames(45);
		Assert.True(empty);
	}

	[Fact]
	public void MetersSizeTheirTilesToTheCount()
	{
		EngineScene.Fresh();
		DotsMeter dots = new GameObject("Dots").AddComponent<DotsMeter>();
		// Each dot is 12 wide, so three dots give a width of 36.
		dots.SetNumPoints(3);
		Assert.Equal(36f, dots.GetComponent<tk2dTiledSprite>().dimensions.x);
		// A negative count leaves the width at 36.
		dots.SetNumPoints(-1);
		Assert.Equal(36f, dots.GetComponent<tk2dTiledSprite>().dimensions.x);
		LifeMeter lives = new GameObject("Lives").AddComponent<LifeMeter>();
		// Lives use the same 12-wide tile, so 2 lives give 24.
		lives.UpdateLife(2);
		Assert.Equal(24f, lives.GetComponent<tk2dTiledSprite>().dimensions.x);
		GameObject tiled = new GameObject("Tiled");
		tiled.AddComponent<tk2dTiledSprite>().dimensions = new Vector2(200, 10);
		SimpleTiledBar bar = tiled.AddComponent<SimpleTiledBar>();
		EngineScene.Frames(1);
		// SetPercent scales from the sprite's starting width: 0.25 of 200 is 50, and 3 is clamped
		// to the full 200.
		bar.SetPercent(0.25f);
		Assert.Equal(50f, tiled.GetComponent<tk2dTiledSprite>().dimensions.x);
		bar.SetPercent(3f);
		Assert.Equal(200f, tiled.GetComponent<tk2dTiledSprite>().dimensions.x);
	}

	[Fact]
	public void DashBarSpendsDotsRefillsThemOverTimeAndGoesOffWhenEmpty()
	{
		EngineScene.Fresh();
		DashBarController dash = new GameObject("Dash").AddComponent<DashBarController>();
		dash.startPoints = 2;
		dash.restartPointTime = 0.5f;
		dash.onColor = Color.green;
		dash.offColor = Color.red;
		int empty = 0, dots = 0;
		dash.onMinReached.AddListener += a => empty++;
		dash.onDotReached.AddListener += a => dots++;
		// One frame passes so the controller is running before points are spent.
		EngineScene.Frames(1);
		tk2dTiledSprite sprite = dash.GetComponent<tk2dTiledSprite>();
		// Spending both points empties the bar: onMinReached fires once, the bar goes inactive and
		// it takes offColor.
		dash.RemovePoint();
		dash.RemovePoint();
		Assert.Equal(1, empty);
		Assert.False(dash.IsActive);
		Assert.Equal(Color.red, sprite.color);
		// Two points back make the bar active again, and onDotReached is expected once across the
		// two additions.
		dash.AddPoint();
		dash.AddPoint();
		Assert.True(dash.IsActive);
		Assert.Equal(1, dots);
		dash.RemovePoint();
		// After one point is spent, 40 frames are enough for the 0.5 refill time to pass, so two
		// 12-wide dots show and the width is 24.
		EngineScene.Frames(40);
		Assert.Equal(24f, sprite.dimensions.x);
	}

	[Fact]
	public void ColoursConvertBetweenRgbAndHslAndScaleTheirLightness()
	{
		// Pure red in HSL has hue 0, full saturation and lightness 0.5.
		HSLColor red = HSLColor.FromRGBA(Color.red);
		Assert.Equal(0f, red.h);
		Assert.Equal(1f, red.s);
		Assert.Equal(0.5f, red.l);
		Color back = new HSLColor(120f, 1f, 0.5f).ToRGBA();
		Assert.Equal(Color.green, back);
		// Zero saturation gives grey whatever the hue, here 200 degrees. The explicit cast
		// converts the same way.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), (Color)new HSLColor(200f, 0f, 0.5f));
		// Lightness starts at 1 and falls by 0.2 per step, so step 0 is 1 and step 2 is 1 - 2 *
		// 0.2 = 0.6.
		HSVScale scale = new HSVScale(4, 0.2f, 1f);
		Assert.Equal(1f, HSLColor.FromRGBA(scale.getColor(Color.red, 0)).l, 3);
		Assert.Equal(0.6f, HSLColor.FromRGBA(scale.getColor(Color.red, 2)).l, 3);
	}

	[Fact]
	public void ByteReaderReadsLinesAndKeyValueDictionaries()
	{
		// The input mixes CRLF and LF endings, has an empty line in between and ends without a
		// line break.
		ByteReader lines = new ByteReader(Encoding.UTF8.GetBytes("first\r\n\r\nsecond\nthird"));
		// Empty lines are skipped, so three reads give the three words. The fourth read gives
		// null, with canRead false.
		Assert.Equal("first", lines.ReadLine());
		Assert.Equal("second", lines.ReadLine());
		Assert.Equal("third", lines.ReadLine());
		Assert.Null(lines.ReadLine());
		Assert.False(lines.canRead);
		// The comment line and the line without '=' are dropped. Keys and values are trimmed, a
		// value is split at its first '=' only, and the escape \n becomes a real newline.
		Dictionary<string, string> dict = new ByteReader(Encoding.UTF8.GetBytes("// a comment\nkey = two\\nlines\nno value here\nsum = a=b\n")).ReadDictionary();
		Assert.Equal(2, dict.Count);
		Assert.Equal("two\nlines", dict["key"]);
		Assert.Equal("a=b", dict["sum"]);
	}

	[Fact]
	public void UtilsPickWeightedIndicesAndRejectBadWeights()
	{
		// The second value of each ProbValues is the index returned. A weight of 0 is never
		// chosen, so index 7 always wins.
		List<ProbValues> weights = new List<ProbValues> { new ProbValues(0f, 4), new ProbValues(1f, 7) };
		for (int i = 0; i < 10; i++) Assert.Equal(7, Utils.RandomIndexWithPercentage(weights));
		Assert.Equal(7, Utils.RandomIndexWithPercentage(weights.ToArray()));
		// An empty list and a negative weight are both rejected with ArgumentException.
		Assert.Throws<ArgumentException>(() => Utils.RandomIndexWithPercentage(new List<ProbValues>()));
		Assert.Throws<ArgumentException>(() => Utils.RandomIndexWithPercentage(new[] { new ProbValues(-1f, 0) }));
		List<eTouchType> sequence = Utils.GetRandomSequenceList(50);
		Assert.Equal(50, sequence.Count);
		// The random sequence holds only values 1 to 4 of eTouchType.
		Assert.All(sequence, t => Assert.InRange((int)t, 1, 4));
		// Under 75 points gives 0, 75 gives 1 and 100 gives 2.
		Assert.Equal(0, Utils.PointsToBobbleFormat(74f));
		Assert.Equal(1, Utils.PointsToBobbleFormat(75f));
		Assert.Equal(2, Utils.PointsToBobbleFormat(100f));
	}

	[Fact]
	public void UtilsTurnArrowsFadeSpritesAndSlideObjects()
	{
		EngineScene.Fresh();
		tk2dSprite arrow = EngineScene.Sprite("Arrow").GetComponent<tk2dSprite>();
		// A left swipe reuses the up arrow sprite turned by 90, and the inversed form turns it by
		// -90.
		Utils.SetArrowSprite(arrow, arrow.transform, eTouchType.USER_SWIPE_LEFT);
		Assert.Equal(90f, arrow.transform.localRotation.z);
		Assert.Equal(Const.SPRITE_ARROW_UP, arrow.spriteName);
		Utils.SetArrowSpriteInversed(arrow, arrow.transform, eTouchType.USER_SWIPE_LEFT);
		Assert.Equal(-90f, arrow.transform.localRotation.z);
		// A click uses its own sprite instead of an arrow.
		Utils.SetArrowSprite(arrow, arrow.transform, eTouchType.USER_CLICK);
		Assert.Equal(Const.SPRITE_CLICK, arrow.spriteName);

		// The 40 frames outlast the half-second fade, so alpha ends at 0.
		arrow.FadeOutSprite(0.5f);
		EngineScene.Frames(40);
		Assert.Equal(0f, arrow.color.a);
		// The fade-in stops at the given 0.6 instead of 1.
		arrow.FadeInSprite(0.5f, 0f, false, 0.6f);
		EngineScene.Frames(40);
		Assert.Equal(0.6f, arrow.color.a, 3);

		// With false as the last argument, the object ends inactive once it reaches x 200.
		Utils.SlideX(arrow.transform, 0.5f, 200f, false);
		EngineScene.Frames(40);
		Assert.Equal(200f, arrow.transform.localPosition.x);
		Assert.False(arrow.gameObject.activeSelf);
	}
}
