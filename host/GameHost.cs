// The start: runs the frames, turns typed commands into input and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public class GameHost
{
	/// <summary>A 2D Toolkit inline colour code: it colours the text, it is not shown.</summary>
	private static readonly System.Text.RegularExpressions.Regex InlineColour = new System.Text.RegularExpressions.Regex(@"\^C[0-9a-fA-F]{8}");

	private static readonly Vector2 Centre = new Vector2(Screen.width / 2f, Screen.height / 2f);

	public bool Quit { get { return Engine.quitRequested; } }

	public GameHost(string prefsPath, int? seed)
	{
		PlayerPrefs.FilePath = prefsPath;
		if (seed.HasValue) UnityEngine.Random.seed = seed.Value;
		Engine.sceneBuilder = SceneBuilder.Build;
		Engine.LoadLevelNow(0);
		Wait(1f);
	}

	/// <summary>Runs one typed command; returns what it prints.</summary>
	public string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return string.Empty;
		string arg = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null;
		float seconds;
		string command = words[0].ToLowerInvariant();
		switch (command)
		{
			case "tap":
				Touch(Centre, Centre);
				return string.Empty;
			case "swipe":
				Vector2 dir;
				if (!Directions.TryGetValue(arg ?? string.Empty, out dir)) return "error: swipe up, down, left or right";
				Touch(Centre, Centre + dir * 150f);
				return string.Empty;
			case "hold":
				if (!TryTime(arg, out seconds)) return "error: hold SECONDS";
				Input.SetMouseDown(Centre);
				Wait(seconds);
				Input.SetMouseUp(Centre);
				Frames(1);
				return string.Empty;
			case "wait":
				if (!TryTime(arg, out seconds)) return "error: wait SECONDS";
				Wait(seconds);
				return string.Empty;
			case "press":
				tk2dUIItem button = FindButton(arg);
				if (button == null) return "error: no button '" + arg + "' on screen";
				// A tap at the button's place, as a finger makes it: the game's touch handling sees the press and the
				// release too, and the button clicks on the release.
				Vector3 view = Camera.main.WorldToViewportPoint(button.transform.position);
				Vector2 at = new Vector2(view.x * Screen.width, view.y * Screen.height);
				Touch(at, at);
				button.SimulateClick();
				Frames(1);
				return string.Empty;
			case "key":
				if (arg != "escape") return "error: key escape";
				Input.SetEscapeDown();
				Frames(1);
				return string.Empty;
			case "background":
			case "foreground":
				Engine.SendToAll("OnApplicationPause", command == "background");
				Frames(1);
				return string.Empty;
			case "show":
				return Show();
			case "quit":
				Application.Quit();
				Frames(0);
				return string.Empty;
			default:
				return "error: unknown command '" + words[0] + "'";
		}
	}

	private static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2>
	{
		{ "up", new Vector2(0, 1) }, { "down", new Vector2(0, -1) }, { "left", new Vector2(-1, 0) }, { "right", new Vector2(1, 0) }
	};

	private static bool TryTime(string arg, out float seconds)
	{
		return float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0 && seconds <= 600;
	}

	private void Wait(float seconds) { Frames((int)Math.Round(seconds / Engine.FrameStep)); }

	/// <summary>A finger down at one place for a frame, then up at another for a frame: a tap, or a swipe.</summary>
	private void Touch(Vector2 down, Vector2 up)
	{
		Input.SetMouseDown(down);
		Frames(1);
		Input.SetMouseUp(up);
		Frames(1);
	}

	private void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
		// A command never returns before a newly loaded scene has run its first frame, as in Unity, where a level
		// loaded at the end of a frame starts before any input of the next frame is handled.
		while (Engine.levelLoaded && !Engine.quitRequested) Engine.Frame();
		if (Engine.quitRequested && !_quitSent)
		{
			_quitSent = true;
			Engine.SendToAll("OnApplicationQuit");
		}
	}

	private bool _quitSent;

	private static bool Seen(Component c)
	{
		Camera cam = Camera.main;
		Renderer r = c.GetComponent<Renderer>();
		return c.gameObject.activeInHierarchy && (r == null || r.enabled) && cam != null && cam.Sees(c.transform.position, 0f);
	}

	private static tk2dUIItem FindButton(string name)
	{
		foreach (tk2dUIItem b in SceneBuilder.Buttons)
			if (b != null && string.Equals(b.name, name, StringComparison.OrdinalIgnoreCase) && Seen(b)) return b;
		return null;
	}

	/// <summary>The game's state and screen, points, lives, every text and button in view, and the enemies in play.</summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		GameManager gm = GameManager.Instance;
		if (gm == null) return "no game";
		sb.AppendFormat("state: {0}  screen: {1}{2}{3}\n", GameManager.state, gm.uiController.screenType, Time.timeScale == 0 ? "  (paused)" : (Time.timeScale < 1 ? "  (slow motion)" : ""), gm.powerMode ? "  POWER MODE" : "");
		VariationBar bar = gm.uiGame.powerBar;
		sb.AppendFormat("points: {0}  lives: {1}  height: {2}  power bar: {3}%\n", gm.pointsController.Points, gm.player.numLives, (int)gm.player.tf.localPosition.y, (int)Math.Round(100 * bar.GetScale() / bar.maxScale));
		sb.Append("texts:\n");
		foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>())
			if (t.text != string.Empty && Seen(t)) sb.AppendFormat("  {0}: {1}\n", t.name, InlineColour.Replace(t.text, string.Empty).Replace("\n", " / "));
		sb.Append("buttons:");
		foreach (tk2dUIItem b in SceneBuilder.Buttons)
			if (b != null && Seen(b)) sb.Append(" " + b.name);
		sb.Append("\n");
		MinionsController mc = gm.minionsController;
		foreach (BigEnemy big in new BigEnemy[] { mc.boss, mc.nemesis })
		{
			if (!big.gameObject.activeInHierarchy) continue;
			bool showing = big is BossEnemy ? ((BossEnemy)big).showingSequence : ((NemesisEnemy)big).showingSequence;
			sb.AppendFormat("{0}: {1}", big.name, big is BossEnemy ? ((BossEnemy)big).state : ((NemesisEnemy)big).state);
			if (showing)
			{
				sb.Append("  sequence:");
				// Its own indicators, in its order: those it has put in view (the other's faded ones stay there too).
				BossInputIndicator[] own = (BossInputIndicator[])big.GetType().GetField("_indicatorsList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(big);
				foreach (BossInputIndicator ind in own)
					if (ind.fronSprite.renderer.enabled && ind.tf.parent == Camera.main.transform)
						sb.Append(" " + AskedBy(ind));
			}
			sb.Append("\n");
		}
		// The enemies the game listens to come first, in the order it checks swipes against them.
		List<OneInputEnemy> enemies = new List<OneInputEnemy>();
		foreach (SeqData d in mc.GetComponent<SequenceListController>().sequenceList)
		{
			OneInputEnemy e = mc.activesListController.GetActiveByID(d.ID);
			if (e != null && !enemies.Contains(e)) enemies.Add(e);
		}
		int inReach = enemies.Count;
		foreach (OneInputEnemy e in mc.activesListController.list)
			if (!enemies.Contains(e)) enemies.Add(e);
		for (int i = 0; i < enemies.Count; i++)
			sb.AppendFormat("enemy {0}: swipe {1}, {2} above{3}\n", enemies[i].GetType().Name, enemies[i] is BossMinionEnemy ? "?" : Name(enemies[i].type),
				(int)(enemies[i].tf.localPosition.y - gm.player.tf.localPosition.y), i < inReach ? " (in reach)" : "");
		return sb.ToString();
	}

	private static string Name(eTouchType t)
	{
		switch (t)
		{
			case eTouchType.USER_SWIPE_UP: return "up";
			case eTouchType.USER_SWIPE_DOWN: return "down";
			case eTouchType.USER_SWIPE_LEFT: return "left";
			case eTouchType.USER_SWIPE_RIGHT: return "right";
			default: return "tap";
		}
	}

	/// <summary>The swipe an indicator asks for: the way its arrow points, the opposite way for a red one.</summary>
	private static string AskedBy(BossInputIndicator ind)
	{
		int z = (int)Math.Round(ind.fronSprite.transform.localRotation.z);
		string[] arrows = { "up", "left", "down", "right" };
		int i = ((z % 360 + 360) % 360) / 90;
		Color c = ind.fronSprite.color;
		return c.r > c.g ? arrows[(i + 2) % 4] : arrows[i];
	}
}
