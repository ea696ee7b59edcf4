/*
 * Runs each weapon through the shared singletons: Hold equips an item, WeaponController.Attack
 * acts with it, Engine.Step or Engine.Run advances simulated time, and the assertions read player
 * data, backpack counts and HUD text. Every test reloads the test scene first, so singleton state
 * never carries over between tests. The tests cover chopping and mining, pistol and double-pistol
 * ammo and reloading, bow arrows, rum and the fishing rod, and durability running out.
 */
using UnityEngine;
using Xunit;

public class WeaponsTests
{
	static GameController gc => GameController.Instance;
	static WeaponController wc => WeaponController.Instance;
	static InventoryBackpack bag => InventoryBackpack.Instance;
	// The player looks along +z; the weapon trigger and the line of fire are just ahead of it.
	static Vector3 Ahead(float z, float y = 0) => gc.pltr.position + new Vector3(0, y, z);

	/// <summary>
	/// Loots one item of the type, equips it and casts the current weapon; the cast throws if Equip
	/// left a different weapon class in hand.
	/// </summary>
	static T Hold<T>(ItemType type) where T : Weapon
	{
		gc.LootTheItem(type, 1, true);
		gc.Equip(type);
		return (T)wc.currentWeapon;
	}

	static BotController Animal(float z) =>
		Object.Instantiate(Scene.BotPrefab("Goat", BotType.Animal, BotAggressiveness.Calm, 100, 0), Ahead(z), Quaternion.identity).GetComponent<BotController>();

	[Fact]
	public void Chop()
	{
		TestScene.Load();
		Hold<MeleeWeapon>(ItemType.Axe);
		// The stump's health of 10 pairs with the later checks: one axe hit leaves 2, which the
		// resource bar shows as 2/10 = 0.2.
		var tree = Object.Instantiate(Scene.Resource("Stump", 10, new Loot { item = ItemType.Wood, minCount = 1, maxCount = 3, chance = 50 }), Ahead(2, -1), Quaternion.identity).GetComponent<TreeController>();
		tree.isNonDestroyed = true;
		var skills = SkillController.Instance.steps;
		// One short of 50, so felling the stump once must bring Lumbering to exactly 50.
		skills[(int)Skills.Lumbering] = 49;
		Engine.Step();
		var pd = gc.playerData;
		// Reads the loot count rolled after the step; the assertions expect each felling to add
		// twice this much wood.
		int rolled = tree.loot[0].minCount, money = pd.scores, xp = pd.xp;
		float energy = pd.energyCurrent;
		wc.Attack();
		Assert.Equal(2, tree.treeHealth);
		Assert.True(gc.healthBarForResources.bar.activeSelf);
		Assert.Equal(0.2f, gc.healthBarForResources.ind.fillAmount, 3);
		Assert.Equal(energy - 1, pd.energyCurrent);
		wc.Attack();
		Assert.Equal(2 * rolled, bag.GetItemCount(ItemType.Wood));
		// The second hit fells the stump: money +1, xp +5, one skill step, and health refilled to
		// the full 10.
		Assert.Equal((money + 1, xp + 5, 50, 10f), (pd.scores, pd.xp, skills[(int)Skills.Lumbering], tree.treeHealth));
		Assert.Equal(Ahead(2, -1), tree.transform.position); // a refilled resource stays to be chopped again
		Engine.Step();
		wc.Attack();
		// Two more hits fell the refilled stump again, so the wood count doubles to 4 × rolled.
		wc.Attack();
		Assert.Equal(4 * rolled, bag.GetItemCount(ItemType.Wood));
		var rock = Object.Instantiate(WorldController.Instance.resources[1].prefab, Ahead(9), Quaternion.identity).GetComponent<TreeController>();
		Engine.Step();
		rock.ChangeHealth(-100);
		Assert.Equal(1, skills[(int)Skills.Mining]); // the scene's rock is mined
	}

	[Fact]
	public void Firearm()
	{
		TestScene.Load();
		var gun = Hold<Firearm>(ItemType.Pistol);
		gc.LootTheItem(ItemType.Bullet, 2, true);
		// The box is centred 4 ahead with size 1, so its near face is at 3.5; the flare check
		// expects the shot to stop there.
		Scene.Box(Scene.Obj("Rock", null, Ahead(4, 0.8f)), Vector3.one, false);
		wc.Attack();
		Assert.Equal(Ahead(3.5f).z, wc.fireFlare.transform.position.z, 3);
		Assert.Equal("0/1", wc.weaponReloadStats.text);
		Assert.Equal(1, bag.GetItemCount(ItemType.Bullet));
		wc.Attack();
		// The second Attack on an empty clip starts a reload that must not finish 0.1 s early and
		// must finish once the full reloadingTime has passed.
		Engine.Run(gun.reloadingTime - 0.1f);
		Assert.Equal("0/1", wc.weaponReloadStats.text);
		Engine.Run(0.1f);
		Assert.Equal("1/1", wc.weaponReloadStats.text);
		var bot = Animal(2);
		wc.Attack();
		// A hit from 2 ahead is expected to take between 32 and 40 off the goat's health.
		Assert.InRange(bot.HealthCurrent, 60, 68);
		Assert.NotNull(bot.GetComponentInChildren<DestroyMeAfter>());
		Assert.True(gc.healthBarForResources.bar.activeSelf);
		Assert.False(bag.HaveItem(ItemType.Bullet));
	}

	[Fact]
	public void DoublePistol()
	{
		TestScene.Load();
		var pair = Hold<DoublePistol>(ItemType.DoublePistol);
		gc.LootTheItem(ItemType.Bullet, 1, true);
		// Both clips count as full before any bullet is spent, even though only one bullet is in
		// the bag.
		Assert.Equal("2/2", wc.weaponReloadStats.text);
		wc.Attack();
		// The left pistol fires first, then the right.
		Assert.Equal((0, 1), (pair.left.bulletsInClip, pair.right.bulletsInClip));
		Assert.Equal("1/2", wc.weaponReloadStats.text);
		wc.Attack();
		Assert.Equal("0/2", wc.weaponReloadStats.text);
		Assert.False(bag.HaveItem(ItemType.Bullet));
		Engine.Run(pair.left.reloadingTime + 0.02f);
		Assert.Equal("2/2", wc.weaponReloadStats.text);
	}

	[Fact]
	public void DryFireReloadsOnce()
	{
		TestScene.Load();
		Hold<Firearm>(ItemType.Pistol);
		// Dry fire with no bullets at all; the next Attack must take just one of the two bullets
		// looted afterwards.
		wc.Attack();
		gc.LootTheItem(ItemType.Bullet, 2, true);
		wc.Attack();
		Assert.Equal(1, bag.GetItemCount(ItemType.Bullet));
	}

	[Fact]
	public void WornWeaponBreaks()
	{
		TestScene.Load();
		var knife = Hold<MeleeWeapon>(ItemType.Knife);
		knife.durability = 1;
		wc.Attack();
		var axe = Hold<MeleeWeapon>(ItemType.Axe);
		// The worn knife is removed after about a second; the axe equipped in between must stay in
		// hand.
		Engine.Run(1.1f);
		Assert.Same(axe, wc.currentWeapon);
		Assert.True(bag.HaveItem(ItemType.Axe) && !bag.HaveItem(ItemType.Knife));
		Assert.Equal(100, knife.durability);
	}

	[Fact]
	public void Bow()
	{
		TestScene.Load();
		var bow = Hold<Bow>(ItemType.Bow);
		gc.LootTheItem(ItemType.Arrow, 2, true);
		var bot = Animal(3);
		wc.Attack();
		var arrow = bow.arrowPlace.GetComponentInChildren<Arrow>();
		Engine.Run(0.2f);
		// The first Attack leaves the arrow unlaunched, so the goat 3 ahead is untouched.
		Assert.False(arrow.flying);
		Assert.Equal(100, bot.HealthCurrent);
		wc.Attack();
		Assert.Equal("1", wc.weaponReloadStats.text);
		Engine.Run(0.2f);
		Assert.Equal(80, bot.HealthCurrent);
		// A hit arrow stays stuck in the bot, and only one of the two arrows is used.
		Assert.Same(bot.transform, arrow.transform.parent);
		Assert.Equal(1, bag.GetItemCount(ItemType.Arrow));
	}

	[Fact]
	public void RumAndRod()
	{
		TestScene.Load();
		var pd = gc.playerData;
		Hold<Rum>(ItemType.Rum);
		pd.healthCurrent = 50;
		wc.Attack();
		Engine.Run(2.1f);
		// Rum heals 20 over about two seconds: 50 becomes 70.
		Assert.Equal(70, pd.healthCurrent);
		wc.Attack();
		Assert.False(bag.HaveItem(ItemType.Rum));
		// Drinking the last rum removes it and falls back to the knife; the healing then continues
		// up to 100.
		Assert.Equal(ItemType.Knife, wc.currentWeaponType);
		Engine.Run(5);
		Assert.Equal(100, pd.healthCurrent);

		var rod = Hold<FishingRod>(ItemType.FishingRod);
		wc.Attack();
		Engine.Run(0.1f);
		Assert.True(rod.charged);
		// Vertical input drops the charged cast.
		Input.SetAxis("Vertical", 1);
		Engine.Run(0.1f);
		Assert.False(rod.charged);
	}

	[Fact]
	public void Wear()
	{
		TestScene.Load();
		var knife = Hold<MeleeWeapon>(ItemType.Knife);
		knife.durability = 2;
		wc.Attack();
		// With durability 2, one use leaves 1, shown as "1%".
		Assert.Equal("1%", wc.weaponPercentText.text);
		wc.Attack();
		Engine.Run(0.9f);
		Assert.Equal(ItemType.Knife, wc.currentWeaponType);
		// The broken knife is swapped for fists between 0.9 s and 1.1 s after the last hit.
		Engine.Run(0.2f);
		Assert.Equal(ItemType.Fists, wc.currentWeaponType);
		Assert.False(bag.HaveItem(ItemType.Knife));
		Assert.Equal(100, knife.durability);
		Assert.StartsWith("Knife is broken", LootJournal.Instance.text.text);
		wc.Attack();
		Assert.Equal(100, wc.currentWeapon.durability);
		Assert.Equal("", wc.weaponPercentText.text);
	}
}
