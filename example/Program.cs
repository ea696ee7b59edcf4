// The host's part: Unity would load the game's scene and run its frames; this example builds the
// scene from the project's classes (Scene.cs), runs the engine stand-in for the seconds given and
// prints what the game logs, with a look at the scene every ten seconds.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Obj = UnityEngine.Object;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
		Console.WriteLine(PlayerPrefs.GetInt("initWorld", 0) == 0 ? "world: generating anew" : "world: loading the saved tiles");
		SceneManager.Register(0, Scene.Build);
		SceneManager.Register(1, Scene.TestScreen);
		SceneManager.LoadScene(0);
		for (float t = 0; t < seconds; t += 10)
		{
			Engine.Run(Mathf.Min(10, seconds - t));
			Report();
		}
		Engine.Quit();
		Console.WriteLine("saved to " + PlayerPrefs.Path);
	}

	static void Report()
	{
		var ships = ShipsController.Instance;
		var player = GameController.Instance.playerData;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
			"[{0:0}s] tiles {1}, islands {2}, resources {3}, bots {4}, player ship {5} ({6} hp, crew {7}), enemy ships {8}, player {9} hp at {10}",
			Time.time, Obj.FindObjectsOfType<WorldPart>().Length, Obj.FindObjectsOfType<Island>().Length,
			Obj.FindObjectsOfType<TreeController>().Length - Obj.FindObjectsOfType<Mast>().Length, Obj.FindObjectsOfType<BotController>().Length,
			ships.playerShip.name, ships.playerShip.healthCurrent, ships.playerShip.crew.Count, ships.ships.Count,
			player.healthCurrent, GameController.Instance.pltr.position));
	}
}
