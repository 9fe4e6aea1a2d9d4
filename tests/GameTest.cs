using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

// The engine is global state: no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the tests that start the game share: a fresh save folder, the content server, the boot (example/) and the ways
// a player goes from it; Reset when done, so the next test finds the game as a new process would.
public abstract class GameTest : IDisposable
{
	protected readonly string save = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());
	protected readonly ContentServer server = new ContentServer();
	protected readonly string address;

	protected GameTest() { address = server.Start(); }

	public void Dispose()
	{
		Reset();
		server.Dispose();
		if (Directory.Exists(save)) Directory.Delete(save, true);
	}

	protected static GameController Game { get { return GameController.Instance; } }
	protected static PanelsController Panels { get { return PanelsController.Instance; } }
	protected static PlayerSaveData Player { get { return Game.GetSaveDataContainer().playerSaveData; } }
	protected static PlayerControl_Default Runner { get { return Game.Player.GetComponent<PlayerControl_Default>(); } }
	protected string SavePath { get { return Path.Combine(save, "saveData"); } }
	protected PlayerSaveData Saved { get { return SaveDataContainer.Load(SavePath).playerSaveData; } }
	protected static string Notice { get { return GameNotification.instance.GetComponentInChildren<UILabel>().text; } }

	// Runs frames until done holds (it must within frames), the game's code throwing nothing.
	protected static void RunUntil(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++) Engine.Step();
		Assert.True(done());
		Assert.Empty(Engine.Exceptions);
	}

	// The open panel on top (false while the scene's objects are gone: two destroyed objects compare equal).
	protected static bool Opened(Panel panel) { return panel && Panels.getTopPanel() == panel && panel.currentState == Panel.States.Opened; }
	protected static bool Settled(Panel panel) { return Opened(panel) && !Panels.IsFading(); }

	protected static string Label(Component parent, string path) { return parent.transform.Find(path).GetComponent<UILabel>().text; }

	// Keys (or a pad button's codes) pressed for a frame and released (Back acts on the release).
	protected static void Press(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys) Input.SetKey(key, true);
		Engine.Step();
		foreach (KeyCode key in keys) Input.SetKey(key, false);
		Engine.Step();
	}

	// An input axis (a stick, the mouse wheel) pushed for a frame and let go, then what it starts.
	protected static void Stick(string axis, float value)
	{
		Input.SetAxis(axis, value);
		Engine.Step();
		Input.SetAxis(axis, 0f);
		Engine.RunFrames(10);
	}

	// A scene load through the loading screen, then frames until done holds in the new scene.
	protected static void Load(Action load, Func<bool> done)
	{
		int loads = Engine.LoadedScenes.Count;
		load();
		RunUntil(() => Engine.LoadedScenes.Count >= loads + 2 && done());
	}

	protected void BootToFirstMenu()
	{
		Reset();
		Boot.Start(save, address);
		Assert.True(Boot.RunToFirstMenu(null));
	}

	// A returning player (character made, the introductions to the map, the backstage and endless levels read): the
	// first boot's save, so and as edit has it, then the game started afresh on it up to the world map.
	protected void BootToMap(Action<SaveDataContainer> edit = null)
	{
		BootToFirstMenu();
		Player.characterCustomization = false;
		Player.SeenWMTutorial = Player.SeenBS1Tutorial = Player.SeenEndlessTutorial = true;
		if (edit != null) edit(Game.GetSaveDataContainer());
		Game.WriteSaveGame(false);
		BootToFirstMenu();
	}

	// The player taps a level's marker on the map (once its unlock animation is over) and its popup opens.
	protected static Transform TapOnMap(string level, Panel opens)
	{
		WorldMapLevel marker = GameObject.Find("Map/Levels/" + level).GetComponent<WorldMapLevel>();
		RunUntil(() => !marker.IsDisabled(), 120);
		marker.OnMouseUpAsButton();
		RunUntil(() => Settled(opens), 60);
		return opens.transform;
	}

	// The backstage button: on the map the bus drives to the level, then the backstage hub loads and settles with the
	// backstage (or the prompt opens names) on top.
	protected static void ToBackstage(Func<Panel> opens = null)
	{
		Load(Panels.MenuHUD.Button_Backstage, () => Application.loadedLevelName == "Menu" && Settled(opens == null ? Panels.Backstage : opens()));
	}

	// The level menu of a level as the map loads it, analytics answered (it is asked once).
	protected static void LoadLevel(string continent, int id)
	{
		Game.SetLevelInfo(continent, id);
		Load(Game.LoadGameRoom, () => Application.loadedLevelName == "Game" && (Opened(Panels.Analytics) || Player.analyticsEnabled != -1 && Settled(Panels.MainMenu)));
		if (Opened(Panels.Analytics)) Panels.Analytics.Button_Yes();
		RunUntil(() => Settled(Panels.MainMenu), 60);
	}

	// Play and the stage-exit animation (its clip is the test's): the world scrolls.
	protected static void Play()
	{
		Panels.MainMenu.Button_Play();
		Engine.Step();
		GameObject.Find("Player_Rig").GetComponent<Animator>().Play("StageExit");
		Engine.RunFrames(40);
		Assert.True(Game.ScrollController.GetScrollSpeed() > 0f);
	}

	protected static void StartLevel(string continent, int id)
	{
		LoadLevel(continent, id);
		Play();
	}

	// The runner falls into a gap and the player declines the revive.
	protected static void CrashAndGiveUp()
	{
		Runner.Crash("Obstacle_Gap");
		Engine.RunFrames(10);
		Panels.Revive.Back();
	}

	// What a new process gives: a fresh engine, and the game's statics (which outlive Engine.Reset) at their values in a
	// pristine load of the game's assembly. Plain values are copied, collections that start empty emptied, the rest
	// (tables, helpers) kept. BootToFirstMenu starts from it, and every test ends with it.
	static List<Action> freshStatics;

	public static void Reset()
	{
		Engine.Reset();
		if (freshStatics == null)
		{
			freshStatics = new List<Action>();
			Assembly game = typeof(GameController).Assembly;
			Assembly pristine = new AssemblyLoadContext("pristine").LoadFromAssemblyPath(game.Location);
			HashSet<Type> seen = new HashSet<Type>();
			foreach (Type type in game.GetTypes())
				for (Type t = type; t != null && t.Assembly == game && !t.ContainsGenericParameters && seen.Add(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral || f.IsInitOnly) continue;
						object value = Twin(pristine, game, t).GetField(f.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
						if (f.FieldType.IsEnum) value = Enum.ToObject(f.FieldType, Convert.ToInt64(value));
						if (value == null || value is string || f.FieldType.IsValueType && (f.FieldType.IsEnum || f.FieldType.Assembly != game))
							freshStatics.Add(() => f.SetValue(null, value));
						else if (value is ICollection c && c.Count == 0 && !(value is Array))
							freshStatics.Add(() => { if (f.GetValue(null) is IDictionary d) d.Clear(); else if (f.GetValue(null) is IList l) l.Clear(); });
					}
		}
		foreach (Action reset in freshStatics) reset();
	}

	// The type in the pristine load that stands for t (closed generic types included).
	static Type Twin(Assembly pristine, Assembly game, Type t)
	{
		if (t.Assembly != game) return t;
		if (!t.IsConstructedGenericType) return pristine.GetType(t.FullName, true);
		return Twin(pristine, game, t.GetGenericTypeDefinition()).MakeGenericType(t.GetGenericArguments().Select(a => Twin(pristine, game, a)).ToArray());
	}
}
