using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's scene with fresh saved prefs and a fixed seed, as a first run of the game.
public static class TestScene
{
	public static void Load(int seed = 1, bool keepPrefs = false)
	{
		Engine.Quiet = true;
		if (!keepPrefs)
		{
			PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "game-tests.prefs");
			PlayerPrefs.DeleteAll();
		}
		Random.InitState(seed);
		Engine.LoadScene(Scene.Build);
		Engine.Step();
	}

	// A tap or click on a shown UI element of the game's screen (by name) or on the element itself.
	public static void Press(string name)
	{
		Press(GameController.FindTransform(GameController.Instance.ScreenGameGUI.transform, name).gameObject);
	}

	public static void Press(GameObject element)
	{
		Assert.True(element.activeInHierarchy, element.name + " is not shown");
		foreach (var entry in element.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers)
			entry.callback.Invoke(null);
	}
}
