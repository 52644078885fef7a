// The start: plays the game from typed commands, one a line, and prints the screen after each
// line that changed it. See README.md for the commands. With the argument `components` it runs
// the library example instead (Components.cs).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "components")
		{
			Components.Run();
			return;
		}
		bool quit = false;
		Application.quitting += () => quit = true;

		GameScene scene = GameScene.Build();
		GameScene.Wait(1f);
		string last = scene.Screen();
		Console.Write(last);

		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			string answer = scene.Command(line);
			if (answer != null)
			{
				Console.WriteLine(answer);
			}
			string screen = scene.Screen();
			if (screen != last)
			{
				Console.Write(screen);
				last = screen;
			}
		}
	}
}
