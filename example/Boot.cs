// Unity's part at launch: a fresh engine, the settings pointed at this machine, the scenes and prefabs registered,
// scene 0 loaded and the frame loop run up to the first menu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;

public static class Boot
{
	static int reported;

	public static void Start(string saveFolder, string serverAddress)
	{
		Reset();
		Engine.PersistentDataPath = saveFolder;
		Engine.ServerAddress = serverAddress;
		Scenes.RegisterAll();
		reported = 0;
		Application.LoadLevel(0);
		Engine.Step();
	}

	// The first menu is up: the Menu scene (3) or the world map (4) with the panel it opened on top, open.
	public static bool AtFirstMenu()
	{
		PanelsController panels = PanelsController.Instance;
		if ((Application.loadedLevel != 3 && Application.loadedLevel != 4) || !panels) return false;
		Panel top = panels.getTopPanel();
		return top && top.currentState == Panel.States.Opened;
	}

	// Runs frames until the first menu (false if it isn't reached within maxFrames), reporting each scene entered.
	public static bool RunToFirstMenu(Action<string> report, int maxFrames = 3000)
	{
		for (int frame = 0; !AtFirstMenu(); frame++)
		{
			if (frame == maxFrames || Engine.QuitRequested) return false;
			Step(report);
		}
		return true;
	}

	public static void Step(Action<string> report)
	{
		Engine.Step();
		for (; reported < Engine.LoadedScenes.Count; reported++)
			if (report != null) report("[scene " + Application.loadedLevel + "] " + Engine.LoadedScenes[reported]);
	}

	// What a new process gives: a fresh engine, and the game's statics (which outlive Engine.Reset) at their values in a
	// pristine load of the game's assembly. Plain values are copied, collections that start empty emptied, the rest
	// (tables, helpers) kept. A test that boots calls it when done, so the next test finds the game as a new process would.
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
