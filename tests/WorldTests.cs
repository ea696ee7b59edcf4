/*
 * Checks the 3×3 tiled world: tiles keyed by dx and dy in -1..1 and placed 400 units apart,
 * regenerated when the player crosses into a neighbour tile, and saved so that a restart with a
 * different seed reloads the same layout. Restart quits the engine and reloads the scene with
 * prefs kept, so any change of seed must not change what was saved. The other tests cover drawing
 * resources by weight and saving placed buildings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	static WorldController W => WorldController.Instance;

	static void Restart(int seed)
	{
		Engine.Quit();
		PlayerPrefs.Path = PlayerPrefs.Path;
		TestScene.Load(seed, keepPrefs: true);
	}

	// Each tile's islands: ident, turn, resources, and the spawned resource objects.
	static string Tiles() => string.Join("|", W.parts.OrderBy(p => p.dx * 3 + p.dy).Select(p => p.dx + "," + p.dy + ":" + string.Join(";", p.points.Select(pt =>
	{
		var isl = pt.GetComponentInChildren<Island>();
		return isl ? isl.islandIdent + "/" + Mathf.RoundToInt(isl.transform.localRotation.eulerAngles.y) + "/" + string.Join(".", isl.resources)
			+ "/" + string.Join(".", isl.points.Select(r => r.GetChild(0).name)) : "-";
	}))));

	[Fact]
	public void TilesGeneratedSavedWrappedLoaded()
	{
		TestScene.Load(1);
		Assert.Equal(9, W.parts.Select(p => p.dx * 3 + p.dy).Distinct().Count());
		Assert.All(W.parts, p => Assert.Equal(new Vector3(p.dx * 400, 0, p.dy * 400), p.transform.position));
		var islands = W.parts.Sum(p => p.points.Count(pt => pt.GetComponentInChildren<Island>()));
		Assert.InRange(islands, 8, 28);
		var first = Tiles();
		// Seed 2 must still reproduce seed 1's saved layout.
		Restart(2);
		Assert.Equal(first, Tiles());

		Engine.Run(2);
		var west = W.parts.Where(p => p.dx == -1).SelectMany(p => p.points).Select(pt => pt.GetComponentInChildren<Island>()).Where(i => i).ToList();
		// Moving past the x = 400 boundary makes the world shift one tile east: every tile moves
		// +400 in x, the old west column is discarded and a new east column gets islands.
		GameController.Instance.pltr.position = new Vector3(401, 1, 200);
		Engine.Run(0.1f);
		Assert.Equal(9, W.parts.Select(p => p.dx * 3 + p.dy).Distinct().Count());
		Assert.All(W.parts, p => Assert.Equal(new Vector3(400 + p.dx * 400, 0, p.dy * 400), p.transform.position));
		Assert.All(west, i => Assert.True(i == null));
		Assert.Contains(W.parts.Where(p => p.dx == 1).SelectMany(p => p.points), pt => pt.GetComponentInChildren<Island>());
		// The water follows the player's x and z, with y set to 0.
		Assert.Equal(new Vector3(401, 0, 200), W.water.transform.position);
		Engine.Run(1.5f);
		// After settling, only the centre tile's BoxCollider is off.
		Assert.All(W.parts, p => Assert.Equal(p.dx != 0 || p.dy != 0, p.GetComponent<BoxCollider>().enabled));
		var moved = Tiles();
		Restart(3);
		Assert.Equal(moved, Tiles());

		// Sailing: the world moves with the player aboard (its CharacterController is off).
		Engine.Run(2);
		var boat = ShipsController.Instance.playerShip.GetComponent<VehicleBoat>();
		boat.Enter();
		// Moving the boat 210 south shifts the whole grid one tile south, to -400 in z.
		boat.transform.position += new Vector3(0, 0, -210);
		Engine.Run(0.1f);
		Assert.All(W.parts, p => Assert.Equal(new Vector3(p.dx * 400, 0, -400 + p.dy * 400), p.transform.position));
	}

	[Fact]
	public void DiagonalMoveWrapsEachAxis()
	{
		TestScene.Load(1);
		Engine.Run(2);
		// Crossing both boundaries at once must shift both axes in one update.
		GameController.Instance.pltr.position = new Vector3(420, 1, 420);
		Engine.Run(0.1f);
		Assert.Equal(9, W.parts.Select(p => p.dx * 3 + p.dy).Distinct().Count());
		Assert.All(W.parts, p => Assert.True(Mathf.Abs(p.dx) <= 1 && Mathf.Abs(p.dy) <= 1));
		Assert.All(W.parts, p => Assert.Equal(new Vector3(400 + p.dx * 400, 0, 400 + p.dy * 400), p.transform.position));
	}

	[Fact]
	public void ResourcesDrawnByWeight()
	{
		TestScene.Load(1);
		// Out of 4000 draws, index 1 is expected about a quarter of the time, around 1000.
		var rocks = Enumerable.Range(0, 4000).Count(_ => W.GetRandomItem() == 1);
		Assert.InRange(rocks, 900, 1100);
	}

	[Fact]
	public void BuildingsSavedAndRestored()
	{
		TestScene.Load(1);
		var gc = GameController.Instance;
		var bag = InventoryBackpack.Instance;
		bag.AddItem(ItemType.Wall, 1);
		bag.AddItem(ItemType.Chest, 1);
		Engine.Run(0.5f);
		TestScene.Press("ButtonInventory");
		TestScene.Press("ButtonPlace Wall");
		TestScene.Press("ButtonClose");
		Engine.Step();
		var wall = Object.FindObjectsOfType<TreeController>().First(t => t.name == "Wall(Clone)");
		Assert.False(bag.HaveItem(ItemType.Wall));
		// A destroyed wall is removed and is not restored after the restart.
		wall.ChangeHealth(-100);
		Engine.Run(0.2f);
		Assert.True(wall == null);

		gc.pltr.rotation = Quaternion.Euler(0, 90, 0);
		gc.PlaceBuilding(ItemType.Chest);
		// The second call has no chest left to place, so Single below finds exactly one chest.
		gc.PlaceBuilding(ItemType.Chest);
		Assert.False(bag.HaveItem(ItemType.Chest));
		Engine.Step();
		var chest = Object.FindObjectsOfType<Chest>().Single(c => c.name == "Chest(Clone)");
		// With the player turned to yaw 90, the chest lands 4 units ahead along +x.
		var at = gc.pltr.position + new Vector3(4, 0, 0);
		Assert.Equal(at, chest.transform.position, new Near());
		chest.loot[0].item = ItemType.Cannonball;
		chest.loot[0].minCount = chest.loot[0].maxCount = 9;
		// Re-centring the world after this move means the saved chest is expected 400 units
		// further west after the restart.
		gc.pltr.position += new Vector3(400, 0, 0);
		Engine.Run(0.1f);

		Restart(2);
		Engine.Run(0.5f);
		Assert.Null(GameObject.Find("Wall(Clone)"));
		var back = Object.FindObjectsOfType<Chest>().Single(c => c.name == "Chest(Clone)");
		Assert.Equal(at - new Vector3(400, 0, 0), back.transform.position, new Near());
		Assert.Equal(90, back.transform.rotation.eulerAngles.y, 2);
		// The restart creates a new GameController, so the old reference is stale.
		gc = GameController.Instance;
		gc.pltr.position = back.transform.position;
		Engine.Step();
		// Standing on the restored chest loots its saved 9 cannonballs.
		Assert.Equal(9, InventoryBackpack.Instance.GetItemCount(ItemType.Cannonball));
	}

	class Near : System.Collections.Generic.IEqualityComparer<Vector3>
	{
		public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;
		/// <summary>
		/// Every vector gets the same hash, so equality always falls through to the 0.01 distance
		/// check in Equals.
		/// </summary>
		public int GetHashCode(Vector3 v) => 0;
	}
}
