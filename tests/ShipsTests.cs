/*
 * Covers player and enemy ships: loading the chosen ship from PlayerPrefs, enemy spawning and
 * steering, storages, cannons, repair, sinking, and boarding in both directions. Enemy steps until
 * ShipsController has n ships. It then moves the n-th root to an offset from the player's ship
 * with no rotation and returns that root's Ship. Kill hits each bot for 1000 and runs 1.5 s so
 * deaths are handled. Swing loots and equips a tool, stands the player at an offset on the ship
 * and presses attack. Score and crew checks index G.levelValue and G.crewSize by type + size * 3.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipsTests
{
	static GameController G => GameController.Instance;
	static ShipsController S => ShipsController.Instance;
	static Ship Me => S.playerShip;

	static Ship Enemy(int n, Vector3 at)
	{
		// n counts from 1; this steps until the n-th enemy exists.
		while (S.ships.Count < n)
			Engine.Step();
		var root = S.ships[n - 1].transform;
		root.position = Me.transform.position + at;
		root.rotation = Quaternion.identity;
		return root.GetComponentInChildren<Ship>();
	}

	static void Kill(BotController[] bots)
	{
		foreach (var b in bots)
			b.GetHit(1000);
		Engine.Run(1.5f);
	}

	static void Swing(ItemType tool, Vector3 at)
	{
		G.LootTheItem(tool, 1, true);
		G.Equip(tool);
		G.pltr.position = Me.transform.position + at;
		// A short run before the press lets the player settle at the new spot.
		Engine.Run(0.1f);
		TestScene.Press(G.ButtonAttack);
	}

	[Fact]
	public void PlayerShipFromPrefs()
	{
		TestScene.Load();
		PlayerPrefs.SetInt("selected_Ships", 7);
		// Reloading after saving selected_Ships as 7 gives a size 2 Pirate from G.ships[2] with
		// material 7. It has 200 health, 15 cannonballs and four friendly crew, and the player
		// stands at the boat's exit point.
		TestScene.Load(1, true);
		Assert.Equal(ShipType.Pirate, Me.type);
		Assert.Equal((ShipSize)2, Me.size);
		Assert.StartsWith(G.ships[2].name, Me.name);
		Assert.Equal(S.shipStartPosition.position, Me.transform.position);
		Assert.Equal(200, Me.healthCurrent);
		Assert.Equal(15, Me.cannonballs.size);
		Assert.Same(G.shipMaterials[7], Me.meshRenderer.material);
		Assert.Equal(4, Me.crew.Count);
		Assert.All(Me.crew, b => Assert.True(b.isFriendly));
		Assert.Equal(Me.GetComponent<VehicleBoat>().outVehiclePosition.position, G.pltr.position);
		Assert.False(Me.enemyCannons[0].activeSelf);
		Engine.Run(20); // the crew turns at the rail of the deck (12 by 32)
		var deck = Me.crew.Select(b => Me.transform.InverseTransformPoint(b.transform.position));
		Assert.All(deck, p => Assert.True(Mathf.Abs(p.x) < 6 && Mathf.Abs(p.z) < 16, p.ToString()));
	}

	[Fact]
	public void EnemiesSpawnInRingAndSteer()
	{
		TestScene.Load();
		// After 10.1 s one enemy exists 283 to 346 units away, and its AIPath targets the player's
		// ship.
		Engine.Run(10.1f);
		Assert.Single(S.ships);
		var root = S.ships[0];
		var ship = root.GetComponentInChildren<Ship>();
		float d = Vector3.Distance(root.transform.position, Me.transform.position);
		Assert.InRange(d, 283, 346);
		Assert.False(ship.isPlayerShip);
		Assert.StartsWith("Ship " + ship.size + "(", ship.name);
		// On enemies only the enemy cannons are active.
		Assert.False(ship.GetComponentsInChildren<Cannon>(true)[0].gameObject.activeSelf);
		Assert.True(ship.enemyCannons[0].activeSelf);
		Assert.Same(Me.transform, root.GetComponent<AIPath>().target);
		Engine.Run(20.5f);
		Assert.Equal(2, S.ships.Count);
		// 20.5 s later a second ship has come and the first is more than 50 units closer.
		Assert.True(Vector3.Distance(root.transform.position, Me.transform.position) < d - 50);
		S.RemoveShip(root);
		Me.transform.position += Vector3.right * 2000;
		// With the first ship removed and the player's ship moved 2000 units away, one ship is
		// listed after 10 s.
		Engine.Run(10);
		Assert.Single(S.ships);
	}

	[Fact]
	public void CannonSinksShip()
	{
		TestScene.Load();
		var e = Enemy(1, new Vector3(-60, 0, 0));
		var root = S.ships[0];
		// Walking along the storages, from halfway between two: each shows ButtonTap.
		foreach (var s in new[] { Me.rum, Me.cannonballs, Me.powder, Me.arsenal })
		{
			G.pltr.position = s.transform.position - Me.transform.right;
			Engine.Step();
			G.pltr.position = s.transform.position;
			Engine.Step();
			Assert.True(s.GetComponent<ButtonTrigger>().button.gameObject.activeSelf, s.name);
		}
		G.pltr.position = Me.cannonballs.transform.position;
		Engine.Step();
		TestScene.Press("ButtonTap");
		// A second tap at the cannonballs logs that the resource is already carried.
		TestScene.Press("ButtonTap");
		Assert.Contains("Journal: you already have this resource", Engine.Log);
		Me.powder.TryGetItem();
		// Taking powder leaves the storage at 4 cannonballs; three rums taken and drunk empty the
		// rum storage.
		Assert.Equal(4, Me.cannonballs.size);
		for (int i = 0; i < 3; i++)
		{
			Me.rum.TryGetItem();
			G.ConsumeItem(ItemType.Rum);
		}
		Assert.Contains("Journal: empty", Engine.Log);
		Swing(ItemType.Torch, new Vector3(-4, 1.2f, -1.5f));
		// The torch swing fires the cannon, which takes 10 health and uses up the carried
		// cannonball.
		Assert.Equal(e.healthMax - 10, e.healthCurrent);
		Assert.False(InventoryBackpack.Instance.HaveItem(ItemType.Cannonball));
		Engine.Step();
		Assert.Equal(-30 / e.healthMax, e.meshRenderer.transform.localPosition.y, 3);
		G.weaponController.Attack();
		// Without ammo a second attack does no damage.
		Assert.Equal(e.healthMax - 10, e.healthCurrent);
		Me.cannonballs.TryGetItem();
		Me.powder.TryGetItem();
		// Setting the cannon's damage to the remaining health makes the next shot sink the ship.
		Me.GetComponentsInChildren<Cannon>()[0].damage = e.healthCurrent;
		int scores = G.playerData.scores;
		G.weaponController.Attack();
		Assert.True(e.isDead);
		Assert.Equal(scores + 25 * G.levelValue[(int)e.type + (int)e.size * 3], G.playerData.scores);
		Assert.Equal(5, Me.cannonballs.size);
		Assert.Empty(S.ships);
		e.Hit(10);
		// Hitting the dead ship again gives no more score.
		Assert.Equal(scores + 25 * G.levelValue[(int)e.type + (int)e.size * 3], G.playerData.scores);
		Engine.Run(13);
		// The sunk root is destroyed within 13 s.
		Assert.True(root == null);
	}

	[Fact]
	public void CannonSparesOwnShip()
	{
		TestScene.Load();
		var cannon = Me.GetComponentsInChildren<Cannon>()[0];
		// A crewman in the line of fire; the shot leaves the own ship at full health.
		Me.crew[0].transform.position = cannon.transform.position + cannon.transform.forward * 3;
		G.LootTheItem(ItemType.Cannonball, 1, true);
		G.LootTheItem(ItemType.Powder, 1, true);
		cannon.Shoot();
		Assert.Equal(Me.healthMax, Me.healthCurrent);
	}

	[Fact]
	public void CrewmanDiesBeforeBoarding()
	{
		TestScene.Load();
		var e = Enemy(1, new Vector3(60, 0, 0));
		int n = e.crew.Count;
		// The enemy 60 units off is not boarding, and the killed crewman leaves its crew list.
		Kill(new[] { e.crew[0] });
		Assert.Equal(n - 1, e.crew.Count);
	}

	[Fact]
	public void NoSecondBoarding()
	{
		TestScene.Load();
		var e2 = Enemy(2, new Vector3(0, 0, 200));
		Enemy(1, new Vector3(10, 0, 0));
		Engine.Step();
		Assert.True(Me.isBoarding);
		Enemy(2, new Vector3(-10, 0, 0));
		Engine.Step();
		// While the first boarding runs, the second close ship keeps its crew aboard.
		Assert.NotEmpty(e2.crew);
		Kill(Me.assaultTeam.ToArray()); // the waiting ship boards once the first boarding is over
		Assert.True(Me.isBoarding);
		Assert.Empty(e2.crew);
	}

	[Fact]
	public void HammerAndOwnShipSinking()
	{
		TestScene.Load();
		Me.Hit(30);
		Swing(ItemType.Hammer, new Vector3(0, 1, -2));
		// Hit for 30, then one hammer swing, the ship ends at 80.
		Assert.Equal(80, Me.healthCurrent);
		Me.Hit(80);
		Assert.True(Me.isDead);
		// A sunk ship hides the boarding button; 13 s later the ship is gone and the player is
		// dead with 0 health.
		Assert.False(G.boardingButton.activeSelf);
		Engine.Run(13);
		Assert.True(Me == null);
		Assert.Equal(0, G.playerData.healthCurrent);
		Assert.Equal(GameController.GameState.Dead, G.playerData.gameState);
	}

	[Fact]
	public void PlayerBoardsNearest()
	{
		TestScene.Load();
		var e = Enemy(2, new Vector3(0, 0, 30));
		Enemy(1, new Vector3(60, 0, 0));
		// The enemy 30 units off is nearer than the one at 60, so the press boards it.
		TestScene.Press("ButtonBoarding");
		Assert.True(e.isBoarding);
		Assert.Contains(G.pltr.position, e.spawnPoints.Select(p => p.position));
		Assert.Empty(Me.crew);
		// The player's crew moves across as a friendly team of two. The enemy ship stops steering
		// and the counters show both sides.
		Assert.Equal(2, e.assaultTeam.Count);
		Assert.All(e.assaultTeam, b => Assert.True(b.isFriendly));
		Assert.Equal("2", G.boardingPlayerAllyText.text);
		Assert.Equal(e.crew.Count.ToString(), G.boardingEnemiesText.text);
		Assert.False(G.boardingButton.activeSelf);
		Assert.False(e.GetComponentInParent<AIPath>().enabled);
		int scores = G.playerData.scores;
		Kill(e.crew.ToArray());
		Assert.True(e.isDead);
		// Clearing the crew sinks the ship and pays 75 plus 25 times its level value. It brings
		// two crew home and puts the player back at the exit point.
		Assert.Equal(scores + 75 + 25 * G.levelValue[(int)e.type + (int)e.size * 3], G.playerData.scores);
		Assert.Equal(2, Me.crew.Count);
		Assert.Single(S.ships);
		Assert.Equal(Me.GetComponent<VehicleBoat>().outVehiclePosition.position, G.pltr.position);
		Assert.True(G.boardingButton.activeSelf);
		Assert.False(G.boardingObject.activeSelf);
	}

	[Fact]
	public void EnemyBoardsPlayer()
	{
		TestScene.Load();
		var boat = Me.GetComponent<VehicleBoat>();
		boat.Enter();
		var e = Enemy(1, new Vector3(10, 0, 0));
		Engine.Step();
		Assert.True(Me.isBoarding);
		// A boarding enemy throws the player out of the boat and sends its whole crew, G.crewSize
		// for its type and size, as a hostile team.
		Assert.False(boat.inVehicle);
		Assert.Empty(e.crew);
		Assert.Equal(G.crewSize[(int)e.type + (int)e.size * 3], Me.assaultTeam.Count);
		Assert.All(Me.assaultTeam, b => Assert.False(b.isFriendly));
		Assert.Equal(Me.assaultTeam.Count.ToString(), G.boardingEnemiesText.text);
		int scores = G.playerData.scores;
		Kill(Me.assaultTeam.ToArray());
		Assert.True(e.isDead);
		// Beating the boarders pays the same as a boarding win and leaves no enemy ships.
		Assert.Equal(scores + 75 + 25 * G.levelValue[(int)e.type + (int)e.size * 3], G.playerData.scores);
		Assert.Equal(2, Me.crew.Count);
		Assert.Empty(S.ships);
	}
}
