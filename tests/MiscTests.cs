/*
 * Covers assorted scene helpers: the ad interval timer, the test screen loading data from the
 * cloud folder or a file, scene swapping, timed sounds and self-destroying effects, rotating and
 * pointing components, gizmo lines, shop lookups and auto-tiles. Time moves through Engine.Run and
 * Engine.Step. Results are read from Engine.Log, Engine.Lines and component fields. Scenes
 * registers build indices 0 and 1 so SceneManager.LoadScene can switch between the game and the
 * test screen. Same compares rotations by where they send forward and up, so two quaternions that
 * differ only in sign still count as equal.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MiscTests
{
	/// <summary>
	/// Counts the "interval" entries GBNHZshow has shown so far.
	/// </summary>
	static int Intervals() => GBNHZshow.Instance.Shown.Count(p => p == "interval");

	static void Scenes()
	{
		SceneManager.Register(0, Scene.Build);
		SceneManager.Register(1, Scene.TestScreen);
	}

	/// <summary>
	/// Tolerance of 1e-3 on both rotated vectors.
	/// </summary>
	static bool Same(Quaternion a, Quaternion b) => ((a * Vector3.forward) - (b * Vector3.forward)).magnitude < 1e-3f && ((a * Vector3.up) - (b * Vector3.up)).magnitude < 1e-3f;

	[Fact]
	public void Ads()
	{
		TestScene.Load();
		int n = Intervals();
		// No interval comes before 360 s; one comes by 360.1 s.
		Engine.Run(359.9f);
		Assert.Equal(n, Intervals());
		Engine.Run(0.2f);
		Assert.Equal(n + 1, Intervals());
		Engine.Run(355);
		// Another 360 s pass after the first interval, but the player was hurt 5 s earlier, and no
		// second interval is shown.
		GameController.Instance.playerData.ChangeHealth(-1, false);
		Engine.Run(5);
		Assert.Equal(n + 1, Intervals());
	}

	[Fact]
	public void TestScreen()
	{
		TestScene.Load();
		Scenes();
		var folder = LANRIDORCloud.Folder;
		// The cloud folder points at an empty temp directory; the finally block puts it back so
		// later tests see the original folder.
		LANRIDORCloud.Folder = Directory.CreateTempSubdirectory().FullName;
		try
		{
			SceneManager.LoadScene(1);
			var ads = Object.FindObjectOfType<TestAds>();
			var panel = GameObject.Find("LoadingPanel");
			var text = GameObject.Find("CharText").GetComponent<Text>();
			Engine.Step();
			Assert.True(panel.activeSelf);
			// The first step shows the loading panel and the text for missing data.
			Assert.Equal("Загрузка данных..\nНе загружены данные по Crosspromo и Youtube\n", text.text);

			File.WriteAllText(Path.Combine(LANRIDORCloud.Folder, "other_characters.csv"), "name,age,health\nBen,40,5\n");
			File.WriteAllText(Path.Combine(LANRIDORCloud.Folder, "test_items.csv"), "name\nRum\n");
			text.text = "";
			// Disabling and enabling the TestAds component runs its loading again, this time with
			// the two CSV files in the temp folder.
			ads.enabled = false;
			ads.enabled = true;
			Engine.Step();
			Assert.False(panel.activeSelf);
			Assert.Equal("Не загружены данные по Crosspromo и Youtube\n<color=red>Облако недоступно</color>\nДанных в файле нет\n", text.text);

			LANRIDORCloud.Folder = folder;
			text.text = "";
			ads.enabled = false;
			ads.enabled = true;
			// After the folder is restored, the panel shows at once and hides after one step. The
			// text then lists the two rows read from the file.
			Assert.True(panel.activeSelf);
			Engine.Step();
			Assert.False(panel.activeSelf);
			Assert.Equal("Не загружены данные по Crosspromo и Youtube\n<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n0 - Anne (25) <color=red>100</color>\n1 - Jack (31) <color=red>80</color>\n", text.text);
			TestScene.Press(GameObject.Find("ButtonReward"));
			Assert.Equal("Reward\n", text.text);
			// The restart button returns to build index 0, and the game scene's GameController
			// exists again.
			TestScene.Press(GameObject.Find("ButtonRestart"));
		}
		finally { LANRIDORCloud.Folder = folder; }
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(GameController.Instance);
	}

	[Fact]
	public void SceneSwap()
	{
		TestScene.Load();
		Scenes();
		SceneManager.LoadScene(0);
		// The button by name opens the test screen; SceneSwaper.NextScene goes back to the game
		// scene.
		TestScene.Press("ButtonTestScreen");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Object.FindObjectOfType<TestAds>());
		Scene.Obj("Swaper").AddComponent<SceneSwaper>().NextScene();
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Object.FindObjectOfType<GameController>());
	}

	[Fact]
	public void Timers()
	{
		TestScene.Load();
		// A surf sound set to sound every 1 to 2 s, heard up to 30 units away.
		var ts = Scene.Obj("Surf", null, Scene.Start).AddComponent<TimedSound>();
		ts.clipName = "wave";
		ts.minTime = 1;
		ts.maxTime = 2;
		ts.distance = 30;
		var prefab = GameController.Instance.weaponController.bloodPrefab;
		var blood = Object.Instantiate(prefab);
		var hidden = Object.Instantiate(prefab);
		// With destroy off, the copy is deactivated instead of destroyed, as the checks at steps
		// 60 and 190 show.
		hidden.GetComponent<DestroyMeAfter>().destroy = false;
		var hud = GameController.Instance.healthBarForResources;
		// The resource bar shows 0.4 with its elite image, then hides itself between steps 190 and
		// 210.
		hud.SetValue(0.4f, Color.green, true);
		Assert.True(hud.bar.activeSelf && hud.eliteImage.activeSelf);
		Assert.Equal(0.4f, hud.ind.fillAmount);

		var sounds = new HashSet<AudioSource>();
		for (int i = 0; i < 300; i++)
		{
			Engine.Step();
			foreach (var a in ts.GetComponentsInChildren<AudioSource>())
				sounds.Add(a);
			if (i == 40)
				Assert.True(blood && hidden.activeSelf);
			if (i == 60)
			{
				Assert.False(blood || hidden.activeSelf);
				// Re-activated, the kept copy is hidden again by step 190.
				hidden.SetActive(true);
			}
			if (i == 100)
				Assert.True(hidden.activeSelf);
			if (i == 190)
				Assert.True(hud.bar.activeSelf && !hidden.activeSelf);
			if (i == 210)
				Assert.False(hud.bar.activeSelf || hud.eliteImage.activeSelf);
		}
		// Over 300 steps the timer makes between 3 and 6 sources, each with the wave clip and a 30
		// unit range.
		Assert.InRange(sounds.Count, 3, 6);
		Assert.All(sounds, a => Assert.True(a.clip.name == "wave" && a.maxDistance == 30));
		hud.SetValue(0.5f, Color.red);
		// A negative value hides the bar.
		hud.SetValue(-1, Color.red);
		Assert.False(hud.bar.activeSelf);
	}

	[Fact]
	public void Turning()
	{
		TestScene.Load();
		var rock = Scene.Obj("Buoy").AddComponent<SimpleRotate>();
		var go = Scene.Obj("MinimapArrow");
		go.SetActive(false);
		var arrow = go.AddComponent<CameraPointer>();
		arrow.cameraPointer = Scene.Obj("MinimapPointer").transform;
		arrow.cameraPointer.gameObject.SetActive(false);
		arrow.pointer = Scene.Obj("Pointer").transform;
		arrow.pointer.gameObject.AddComponent<Pointer>();
		// The arrow's yaw follows the pointer's 100 minus the camera's 30, giving Euler(90, 70,
		// 0).
		arrow.pointer.rotation = Quaternion.Euler(0, 100, 0);
		Camera.main.transform.rotation = Quaternion.Euler(0, 30, 0);
		var d = Scene.Obj("Debug").AddComponent<Debug2>();
		d.transform.rotation = Quaternion.Euler(0, 10, 0);
		// Debug2 at yaw 10 aims at a point at yaw 350 and logs their angle after " -- ": 10
		// against 350 differs by 20.
		d.tr = Scene.Obj("Target", null, Quaternion.Euler(0, 350, 0) * Vector3.forward).transform;
		go.SetActive(true);
		Assert.True(arrow.cameraPointer.gameObject.activeSelf);
		Engine.Run(1);
		Assert.True(Same(arrow.transform.rotation, Quaternion.Euler(90, 70, 0)));
		var log = Engine.Log.Last(l => l.Contains(" -- "));
		Assert.Equal(20, float.Parse(log.Substring(log.IndexOf(" -- ") + 4)), 2);
		var r = rock.transform.rotation;
		Assert.False(Same(r, Quaternion.identity));
		// With timeScale 0 the buoy keeps the same rotation over a whole second.
		Time.timeScale = 0;
		Engine.Run(1);
		Assert.True(Same(r, rock.transform.rotation));
		// Disabling the arrow hides the camera pointer it had shown on enable.
		arrow.enabled = false;
		Assert.False(arrow.cameraPointer.gameObject.activeSelf);
	}

	[Fact]
	public void Gizmos()
	{
		Engine.Clear();
		var a = Scene.Obj("A", null, new Vector3(1, 0, 0)).AddComponent<LineTo>();
		a.tr = Scene.Obj("B", null, new Vector3(5, 0, 0)).transform;
		a.color = Color.red;
		// A LineTo with no target draws nothing.
		Scene.Obj("C").AddComponent<LineTo>();
		var p = Scene.Obj("Spawn", null, new Vector3(0, 0, 10)).AddComponent<EditorSpawnPoint>();
		p.color = Color.blue;
		var q = Scene.Obj("Used").AddComponent<EditorSpawnPoint>();
		// A spawn point with a child draws nothing; the empty one draws a blue cross 4 units
		// across on X and Z around its position.
		Scene.Obj("Bot", q.transform);
		Engine.Lines.Clear();
		Engine.DrawGizmos();
		Assert.Equal(new[] {
			(new Vector3(1, 0, 0), new Vector3(5, 0, 0), Color.red),
			(new Vector3(-2, 0, 10), new Vector3(2, 0, 10), Color.blue),
			(new Vector3(0, 0, 12), new Vector3(0, 0, 8), Color.blue),
		}, Engine.Lines);
	}

	[Fact]
	public void ShopPrices()
	{
		var shop = new ShopBalance(new[] {
			new ShopItemBalance { name = "Rum", price = 5 },
			new ShopItemBalance { name = "Sail", price = 40 },
			new ShopItemBalance { name = "Rum", price = 9 },
		});
		// Lookup by name returns the first match, so Rum costs 5 and not 9; an unknown name gives
		// null.
		Assert.Equal(5, shop.GetItem("Rum").price);
		Assert.Equal(40, shop.GetItem("Sail").price);
		Assert.Null(shop.GetItem("Mast"));
	}

	static T Tile<T>(float x, float z, params TileVariation[] v) where T : AutoTile
	{
		var t = Scene.Obj(typeof(T).Name, null, new Vector3(x, 0, z)).AddComponent<T>();
		t.variations = v;
		return t;
	}

	static Texture Shown(AutoTile t) => t.GetComponent<MeshRenderer>().material.mainTexture;

	[Fact]
	public void AutoTiles()
	{
		Engine.Clear();
		// A fixed seed makes the texture choice among a variation's textures repeatable.
		Random.InitState(1);
		var corner = new TileVariation { gates = "1100", textures = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) } };
		var end = new TileVariation { gates = "1000", textures = new[] { new Texture2D(1, 1) } };
		// Quad q0 has neighbours north (q1) and east (1, 0), so it gets the "1100" corner at yaw
		// 0. q1 has only q0 to the south, so it gets the "1000" end turned 180. The tile at (3, 3)
		// has no neighbour.
		var q0 = Tile<AutoTileSetQuad>(0, 0, corner, end);
		var q1 = Tile<AutoTileSetQuad>(0, 1, corner, end);
		Tile<AutoTileSetQuad>(1, 0, corner, end);
		Tile<AutoTileSetQuad>(3, 3, corner, end);
		var hexEnd = new TileVariation { gates = "100000", textures = new[] { new Texture2D(1, 1) } };
		var hexPair = new TileVariation { gates = "110000", textures = new[] { new Texture2D(1, 1), new Texture2D(1, 1) } };
		var h0 = Tile<AutoTileSetHexagon>(-1, 0, hexEnd, hexPair);
		var h1 = Tile<AutoTileSetHexagon>(-1, 1, hexEnd, hexPair);
		// h2 sits one unit from both h0 and h1, at bearing 60 from h0. h0 therefore sees
		// neighbours at 0 and 60 and takes hexPair at yaw 0. h2 sees h0 at 240 and h1 at 300, so
		// its pair turns 240.
		var h2 = Tile<AutoTileSetHexagon>(-1 + Mathf.Sin(60 * Mathf.Deg2Rad), 0.5f, hexEnd, hexPair);
		Engine.Step();
		var t0 = Shown(q0);
		Assert.Contains(t0, corner.textures);
		Assert.Equal(0, q0.transform.eulerAngles.y, 2);
		Assert.Same(end.textures[0], Shown(q1));
		Assert.Equal(180, q1.transform.eulerAngles.y, 2);
		Assert.Contains(Shown(h0), hexPair.textures);
		Assert.Equal(0, h0.transform.eulerAngles.y, 2);
		Assert.Contains(Shown(h2), hexPair.textures);
		Assert.Equal(240, h2.transform.eulerAngles.y, 2);
		Engine.Run(1);
		// The chosen texture stays the same on later frames.
		Assert.Same(t0, Shown(q0));
		Object.DestroyImmediate(h2.gameObject);
		Engine.Step();
		// With h2 gone, h1 only has h0 to its south and becomes an end turned 180.
		Assert.Same(hexEnd.textures[0], Shown(h1));
		Assert.Equal(180, h1.transform.eulerAngles.y, 2);
	}
}
