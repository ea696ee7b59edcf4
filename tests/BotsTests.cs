/*
 * Exercises bots, spawn points and island guards in the test scene, moving time with Engine.Step
 * and Engine.Run and checking player health and xp, bot state and the spawn lists. Every test
 * resets the world through TestScene.Load, either directly or through Load. Load also parks the
 * player at Q and switches off ShipsController. Prefab builds a "Wolf" animal prefab, Bot places a
 * copy of it, and Lists reaches a spawn point's private botLists by reflection so tests can edit
 * level lists. BotSpawnPoint.allBots is one static list shared by every spawn point, and Spawning
 * reads and changes it directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BotsTests
{
	/// <summary>
	/// The player's start point; Load puts the player here, and several tests place bots at offsets
	/// from it.
	/// </summary>
	static readonly Vector3 Q = new Vector3(380, 1, 20);

	static PlayerData Load()
	{
		TestScene.Load();
		ShipsController.Instance.enabled = false; // no enemy ship boards the player's
		GameController.Instance.pltr.position = Q;
		// One step so the scene processes the moved player before the test begins.
		Engine.Step();
		return GameController.Instance.playerData;
	}

	static GameObject Prefab(BotAggressiveness b, float speed = 1)
	{
		var prefab = Scene.BotPrefab("Wolf", BotType.Animal, b, 20, 3);
		// A speed of 0 keeps a bot in place, as the Behaviour and Spawning bots are.
		prefab.GetComponent<BotController>().MoveSpeed = speed;
		return prefab;
	}

	// A spawn point's serialized lists, as the scene sets them.
	static System.Collections.IList Lists(BotSpawnPoint sp) =>
		(System.Collections.IList)typeof(BotSpawnPoint).GetField("botLists", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sp);

	static BotController Bot(Vector3 at, BotAggressiveness b = BotAggressiveness.Aggressive, float speed = 1)
	{
		return Object.Instantiate(Prefab(b, speed), at, Quaternion.identity).GetComponent<BotController>();
	}

	[Fact]
	public void Fight()
	{
		var p = Load();
		var wc = WeaponController.Instance;
		// Spawned at the weapon's trigger so the player's attacks reach it while it attacks the
		// player.
		var bot = Bot(wc.trigger.transform.position);
		bot.canvas.SetActive(true);
		Engine.Run(1.5f);
		// After 1.5 s one bite has landed: 100 minus 3 gives 97; after another 1.6 s a second bite
		// gives 94.
		Assert.Equal(97, p.healthCurrent);
		Assert.Contains("adsCounter: hurt 1", Engine.Log);
		Engine.Run(1.6f);
		Assert.Equal(94, p.healthCurrent);
		wc.Attack();
		Engine.Step();
		// One hit leaves three quarters of the bar, so the four more hits below are more than the
		// bot can take.
		Assert.Equal(0.75f, bot.canvas.GetComponent<BotHealthBar>().barIndicatorTransform.localScale.x);
		for (int i = 0; i < 4; i++)
			wc.Attack();
		Engine.Run(0.04f);
		var cap = bot.GetComponent<CapsuleCollider>();
		// A dead bot lays its capsule along Z (direction 2), switches the collider off and hides
		// its health canvas.
		Assert.True(!bot.isAlive && cap.direction == 2 && !cap.enabled && !bot.canvas.activeSelf);
		Assert.Empty(bot.GetComponent<LootItem>().loot);
		Assert.Equal(50, p.xp);
		float y = bot.transform.position.y;
		// Over 60.5 s the corpse neither hurts the player nor pays xp again, and it sinks between
		// 0.1 and 0.9 units.
		Engine.Run(60.5f);
		Assert.Equal(94, p.healthCurrent);
		Assert.Equal(50, p.xp);
		Assert.InRange(bot.transform.position.y, y - 0.9f, y - 0.1f);
		Engine.Run(2);
		// Unity's == reports a destroyed object as null, so this checks the corpse is gone 2 s
		// later.
		Assert.True(bot == null);
	}

	[Fact]
	public void Behaviour()
	{
		var p = Load();
		var at = WeaponController.Instance.trigger.transform.position;
		// Calm and weak bots stand at the trigger with speed 0; the weak one gets Damage 10.
		var calm = Bot(at, BotAggressiveness.Calm, 0);
		var weak = Bot(at + Vector3.right * 0.5f, BotAggressiveness.Weak, 0);
		weak.Damage = 10;
		// Friendly and hostile aggressive bots 1.5 apart near Q fight each other, away from the
		// player.
		var friend = Bot(Q + new Vector3(0, 0, -15));
		friend.isFriendly = true;
		var foe = Bot(Q + new Vector3(1.5f, 0, -15));
		Engine.Run(3);
		// Over 3 s neither the calm nor the weak bot starts a fight with the player, while friend
		// and foe wear each other below 20.
		Assert.Equal(100, p.healthCurrent);
		Assert.True(friend.HealthCurrent < 20 && foe.HealthCurrent < 20);
		WeaponController.Instance.Attack();
		Engine.Run(3);
		// The player's attack sends the weak bot fleeing, and the player loses 3 to 6 health over
		// the next 3 s.
		Assert.Equal(BotAggressiveness.Flee, weak.BehaviourType);
		Assert.InRange(p.healthCurrent, 94, 97);
	}

	[Fact]
	public void Motion()
	{
		Load();
		var fish = Object.FindObjectOfType<BotSimpleFish>();
		var start = fish.transform.position;
		float far = 0;
		for (int i = 0; i < 1500; i++)
		{
			Engine.Step();
			far = Mathf.Max(far, Vector3.Distance(start, fish.transform.position));
		}
		// In 1500 steps the fish never gets more than about 8 units from its start.
		Assert.InRange(far, 7.9f, 8.3f);
		var bot = Bot(Q + new Vector3(-30, 0, 30), BotAggressiveness.Calm);
		Engine.Step();
		float yaw = bot.transform.eulerAngles.y;
		Object.Instantiate(WorldController.Instance.islands[0], bot.transform.position - new Vector3(0, 1, 19), Quaternion.identity); // its shore at the bot
		Engine.Step();
		// Adding 360 before % keeps the yaw change in 0 to 360; for example a yaw going from 350
		// to 170 gives (170 - 350 + 360) % 360 = 180.
		Assert.InRange((bot.transform.eulerAngles.y - yaw + 360) % 360, 179.5f, 180.5f);
	}

	[Fact]
	public void Spawning()
	{
		var p = Load();
		var all = BotSpawnPoint.allBots;
		// The point lies 210 units from the player at Q, and 12 s give it no bot; 100 units away,
		// 30 s give exactly one.
		var sp = Scene.SpawnPoint("Point", null, new Vector3(380, 1, 230), DayTime.Day, Prefab(BotAggressiveness.Calm, 0));
		Engine.Run(12);
		Assert.Empty(sp.currentBots);
		p.transform.position = new Vector3(380, 1, 130);
		Engine.Run(30);
		var bot = Assert.Single(sp.currentBots);
		// allBots is still the same list instance, and the spawned bot is registered in it.
		Assert.Same(all, BotSpawnPoint.allBots);
		Assert.Contains(bot, all);
		var border = Scene.Obj("Border", null, bot.transform.position);
		border.tag = "botBorder";
		Scene.Box(border, Vector3.one * 4, true);
		Engine.Step();
		// Lifting the border trigger 50 up leaves the bot outside it; the bot stays listed for 2.5
		// s and is gone after 3.5 s.
		border.transform.position += Vector3.up * 50;
		Engine.Run(2.5f);
		Assert.Contains(bot, all);
		Engine.Run(1);
		Assert.DoesNotContain(bot, all);

		Object.Destroy(bot);
		// Each 30 s run below changes one condition and expects no spawn: time 0.1, then level
		// 101, then a zero chance, then a full scene.
		DayNightSurvival.Instance.time = 0.1f;
		Engine.Run(30);
		Assert.Empty(sp.currentBots);
		DayNightSurvival.Instance.time = 0.5f;
		p.level = 101;
		Engine.Run(30);
		Assert.Empty(sp.currentBots);
		p.level = 1;
		var list = Lists(sp)[0];
		Scene.Set(list, "randomInstancePercent", 0); // the chance never comes up
		Engine.Run(30);
		Assert.Empty(sp.currentBots);
		Scene.Set(list, "randomInstancePercent", 50);
		all.AddRange(Enumerable.Repeat(border, 10)); // the scene's limit reached
		Engine.Run(30);
		Assert.Empty(sp.currentBots);
		// With the fake entries removed, the point spawns again.
		all.RemoveAll(b => b == border);
		Engine.Run(30);
		bot = Assert.Single(sp.currentBots);
		bot.transform.SetParent(null); // destroyed away from its point: a dead entry
		Object.Destroy(bot);
		Engine.Run(30);
		// After the detached bot is destroyed, the point holds one live bot again.
		Assert.True(Assert.Single(sp.currentBots) != null);
	}

	[Fact]
	public void SpawnFromLevelListNotFirst()
	{
		Load();
		var sp = Scene.SpawnPoint("Point", null, Q + new Vector3(0, 0, 100), DayTime.Day, Prefab(BotAggressiveness.Calm, 0));
		var lists = Lists(sp);
		// A second list of the same private type is built with an empty bots collection and a
		// maxPlayerLevel of 0, then put first. The point must skip it and spawn from the original
		// list within one step.
		var low = System.Activator.CreateInstance(lists[0].GetType(), true);
		Scene.Set(low, "bots", System.Activator.CreateInstance(lists[0].GetType().GetField("bots").FieldType));
		Scene.Set(low, "maxPlayerLevel", 0);
		lists.Insert(0, low);
		Engine.Step();
		Assert.Single(sp.currentBots);
	}

	[Fact]
	public void IslandGuards()
	{
		var p = Load();
		var isl = Object.Instantiate(WorldController.Instance.islands[0], Q + new Vector3(0, 0, 100), Quaternion.identity).GetComponent<Island>();
		Random.InitState(2); // a draw of two guards
		isl.SpawnBots();
		Engine.Step();
		// The cast makes this a reference comparison between each bot's informer and the island.
		var guards = Object.FindObjectsOfType<BotController>().Where(b => b.informer == (BotInformer)isl).ToList();
		Assert.True(isl.numberOfBots == 2 && guards.Count == 2 && isl.chest.money == 50);
		Assert.All(guards, g => Assert.StartsWith("Pirate", g.name));
		// After 30 s the same two guards remain, so none has been added.
		Engine.Run(30);
		Assert.Equal(guards, Object.FindObjectsOfType<BotController>().Where(b => b.informer == (BotInformer)isl));
		guards[0].transform.position += new Vector3(0, 0, 40); // off the island: out of its border
		Engine.Run(3.5f);
		Assert.DoesNotContain(guards[0].gameObject, BotSpawnPoint.allBots);
		// The chest stays closed until the last guard dies; each kill is given 1.1 s to register.
		foreach (var g in guards)
		{
			Assert.True(isl.closedChest.activeSelf && !isl.chest.gameObject.activeSelf);
			g.GetHit(100);
			Engine.Run(1.1f);
		}
		Assert.True(!isl.closedChest.activeSelf && isl.chest.gameObject.activeSelf);
		var bag = InventoryBackpack.Instance;
		int balls = bag.GetItemCount(ItemType.Cannonball), money = p.scores;
		// Stepping onto the open chest pays its 50 money and gives at least two cannonballs and a
		// pistol.
		p.transform.position = isl.chest.transform.position;
		Engine.Step();
		Assert.Equal(money + 50, p.scores);
		Assert.True(bag.GetItemCount(ItemType.Cannonball) >= balls + 2 && bag.HaveItem(ItemType.Pistol));
	}

	[Fact]
	public void SceneChangeEndsTheOldBots()
	{
		UnityEngine.SceneManagement.SceneManager.Register(0, Scene.Build);
		UnityEngine.SceneManagement.SceneManager.Register(1, Scene.TestScreen);
		TestScene.Load();
		Engine.Run(30);
		// Where(b => b) uses Unity's bool conversion to drop destroyed entries.
		var old = BotSpawnPoint.allBots.Where(b => b).ToList();
		Assert.NotEmpty(old);
		UnityEngine.SceneManagement.SceneManager.LoadScene(1);
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		Engine.Step();
		// Reloading the game scene through scene 1 leaves none of the old bots in allBots.
		Assert.Empty(old.Intersect(BotSpawnPoint.allBots));
	}
}
