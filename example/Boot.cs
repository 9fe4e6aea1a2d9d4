// Unity's part at launch: a fresh engine, the settings pointed at this machine, the scenes and prefabs registered,
// scene 0 loaded and the frame loop run up to the first menu.
using System;
using UnityEngine;

public static class Boot
{
	static int reported;

	public static void Start(string saveFolder, string serverAddress)
	{
		Engine.Reset();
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
}
