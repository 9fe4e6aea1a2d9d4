// Starts the game as Unity would: scene 0 of a fresh engine, run until the first menu (character creation on a
// fresh save, else the world map). Arguments: [--save FOLDER] (default: a folder beside the program) [--frames N]
// (frames to run on after the first menu).
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string save = Path.Combine(AppContext.BaseDirectory, "save");
		int frames = 0;
		for (int i = 0; i + 1 < args.Length; i += 2)
			if (args[i] == "--save") save = Path.GetFullPath(args[i + 1]);
			else if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
		using (ContentServer server = new ContentServer())
		{
			Console.WriteLine("[start] save folder " + save);
			Boot.Start(save, server.Start());
			bool reached = Boot.RunToFirstMenu(Console.WriteLine);
			Console.WriteLine(reached ? "[start] first menu: scene " + Application.loadedLevel + " " + Application.loadedLevelName
				+ ", panel " + PanelsController.Instance.getTopPanel().name + " open" : "[start] the first menu was not reached");
			for (int i = 0; i < frames; i++) Boot.Step(Console.WriteLine);
			Console.WriteLine("[start] " + Engine.Exceptions.Count + " exception(s) from the game's code");
			return reached && Engine.Exceptions.Count == 0 ? 0 : 1;
		}
	}
}
