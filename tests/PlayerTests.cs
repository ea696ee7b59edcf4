/*
 * Moves the player through clothing, workbench crafting, tap-button triggers, the boat, car and
 * airplane, a ladder and warmth and swimming zones in the test scene. Each test places Pl, the
 * GameController's player transform, at a trigger and steps Engine so triggers react, then presses
 * UI buttons through TestScene.Press. Vehicle input goes through CrossPlatformInputManager axes,
 * which are read while time runs. Assertions compare player data, UI visibility and Time.timeScale
 * before and after.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerTests
{
	static Transform Pl => GameController.Instance.pltr;

	[Fact]
	public void ClothesRaiseStatsLessenHitsAndBreak()
	{
		TestScene.Load();
		var gc = GameController.Instance;
		var pd = gc.playerData;
		var cc = pd.clothController;
		TestScene.Press("ButtonInventory");
		TestScene.Press("ButtonEquip Hat");
		Assert.Empty(cc.weared); // none in the bag
		// Once a hat and a shirt are in the bag, pressing Hat, Shirt, Hat leaves both worn, as the
		// broken messages below show.
		gc.LootTheItem(ItemType.Hat, 1, true);
		gc.LootTheItem(ItemType.Shirt, 1, true);
		TestScene.Press("ButtonEquip Hat");
		TestScene.Press("ButtonEquip Shirt");
		TestScene.Press("ButtonEquip Hat");
		TestScene.Press("ButtonClose");
		// Against the base 100, 100, 100 and 20, the two items give 130, 110, 105 and 22.
		Assert.Equal(new float[] { 130, 110, 105, 22 }, new[] { pd.healthMax, pd.energyMax, pd.warmMax, pd.bagSlots });
		Assert.Equal(0.4f, cc.coldResistance, 3);
		Assert.Equal(0.72f, cc.warmResistance, 3);
		Assert.Equal("30%", cc.armorStats.text);
		pd.ChangeHealth(-10, true);
		// With 30% armour a hit of 10 costs 7, so health goes from 100 to 93.
		Assert.Equal(93f, pd.healthCurrent, 3);
		foreach (var c in cc.weared.Values)
			c.Durability = 0.01f;
		// With durability almost gone, each small hit wears the clothes until both break; the loop
		// stops once nothing is worn or after 100 hits.
		for (int i = 0; i < 100 && cc.weared.Count > 0; i++)
			pd.ChangeHealth(-1, false);
		// Broken clothes take their bonuses away and put both resistances back to 1.
		Assert.Equal(new float[] { 100, 100, 100, 20, 1, 1 }, new[] { pd.healthMax, pd.energyMax, pd.warmMax, pd.bagSlots, cc.coldResistance, cc.warmResistance });
		Assert.Equal("0%", cc.armorStats.text);
		Assert.Contains("Hat is broken", LootJournal.Instance.text.text);
		Assert.Contains("Shirt is broken", LootJournal.Instance.text.text);
	}

	[Fact]
	public void WorkbenchTapOpensWindowAndCrafts()
	{
		TestScene.Load();
		var gc = GameController.Instance;
		var bench = ShipsController.Instance.playerShip.GetComponentInChildren<CraftArea>().GetComponent<ButtonTrigger>();
		var cw = gc.craftwindow.GetComponent<CraftWindow>();
		var bag = InventoryBackpack.Instance;
		Pl.position = bench.transform.position;
		Engine.Step();
		Assert.True(bench.button.gameObject.activeSelf);
		TestScene.Press("ButtonTap");
		// Tapping the workbench pauses time and opens the craft window with six recipes and nine
		// ingredient rows, all red while the bag is empty.
		Assert.Equal(0, Time.timeScale);
		Assert.True(gc.craftwindow.activeSelf);
		Assert.Equal(new[] { "Chest", "Wall", "Hammer", "Axe", "Bow", "Arrow" }, cw.shown.ConvertAll(r => r.name));
		var rows = cw.container.GetComponentsInChildren<IngredientItem>();
		Assert.Equal(9, rows.Length);
		Assert.All(rows, r => Assert.Equal(Color.red, r.bgrImage.color));
		bag.AddItem(ItemType.Wood, 7);
		bag.AddItem(ItemType.Stone, 5);
		cw.Craft(2); // the Hammer that the Chest needs
		Engine.Run(2.5f);
		// Show refreshes the window after the hammer craft, and every ingredient row turns green.
		cw.Show();
		Engine.Step();
		Assert.All(cw.container.GetComponentsInChildren<IngredientItem>(), r => Assert.Equal(Color.green, r.bgrImage.color));
		TestScene.Press("ButtonCraft 1");
		TestScene.Press("ButtonCraft 0");
		// Wall then Chest are pressed. One second later no chest exists; three seconds on the
		// Chest is made, leaving 0 wood and 4 stone, and no Wall.
		Engine.Run(1);
		Assert.Equal(0, bag.GetItemCount(ItemType.Chest));
		Engine.Run(3);
		Assert.Equal(new[] { 0, 1, 4, 0 }, new[] { bag.GetItemCount(ItemType.Wood), bag.GetItemCount(ItemType.Chest), bag.GetItemCount(ItemType.Stone), bag.GetItemCount(ItemType.Wall) });
		TestScene.Press("ButtonClose");
		Assert.True(gc.playingPanel.activeSelf && !gc.inventoryPanel.activeSelf && Time.timeScale == 1);
		Pl.position += Vector3.right * 10;
		Engine.Step();
		// Walking off the bench clears the recipe list and hides its button.
		Assert.Equal(RecipeList.None, gc.playerData.recList);
		Assert.False(bench.button.gameObject.activeSelf);
	}

	[Fact]
	public void TapButtonHidesWhenLastColliderLeaves()
	{
		TestScene.Load();
		var bench = ShipsController.Instance.playerShip.GetComponentInChildren<CraftArea>().GetComponent<ButtonTrigger>();
		var other = Scene.Obj("Other", null, bench.transform.position);
		other.tag = "Player";
		Scene.Box(other, Vector3.one, false);
		Pl.position = bench.transform.position;
		Engine.Step();
		// Another Player-tagged box in the zone makes two colliders inside.
		Assert.Equal(2, bench.inTriggers);
		Pl.position += Vector3.right * 10;
		Engine.Step();
		// The button stays while one collider is still inside and hides when the last leaves.
		Assert.True(bench.button.gameObject.activeSelf);
		other.transform.position += Vector3.right * 10;
		Engine.Step();
		Assert.False(bench.button.gameObject.activeSelf);
		// Calling the hidden button's callback does not pause time.
		bench.button.triggers[0].callback.Invoke(null);
		Assert.Equal(1, Time.timeScale);
		// With a tapEvent that has no listeners, entering the zone no longer shows the button.
		bench.tapEvent = new UnityEngine.Events.UnityEvent();
		Pl.position = bench.transform.position;
		Engine.Step();
		Assert.False(bench.button.gameObject.activeSelf);
	}

	[Fact]
	public void BoatEntersSteersExitsAndReturns()
	{
		TestScene.Load();
		var gc = GameController.Instance;
		var wc = WeaponController.Instance;
		var boat = ShipsController.Instance.playerShip.GetComponent<VehicleBoat>();
		var rb = boat.GetComponent<Rigidbody>();
		var start = boat.transform.position;
		Pl.position = boat.enterButton.transform.position;
		Engine.Step();
		TestScene.Press("ButtonTap");
		// Boarding hides jump, attack, hands and gun, shows the exit button and makes the
		// rigidbody non-kinematic.
		Assert.Equal(new[] { false, false, true, false, false, false }, new[] { gc.jumpButton.activeSelf, gc.ButtonAttack.activeSelf, gc.exitVehicleButton.activeSelf, wc.handAnimator.gameObject.activeSelf, wc.gunWeaponContainer.activeSelf, rb.isKinematic });
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		CrossPlatformInputManager.SetAxis("Horizontal", 1);
		Engine.Run(0.5f);
		Assert.True(Vector3.Distance(start, boat.transform.position) > 0.5f);
		// Forward and right input for 0.5 s moves the boat over 0.5 units and turns it to a yaw
		// between 1 and 180, while the player stays at inVehiclePosition.
		Assert.InRange(boat.transform.eulerAngles.y, 1, 180);
		Assert.True(Vector3.Distance(boat.inVehiclePosition.position, Pl.position) < 0.01f);
		var moor = Scene.Obj("Mooring", null, boat.transform.position);
		Scene.Box(moor, Vector3.one * 30, true);
		var island = moor.AddComponent<IslandTrigger>();
		Engine.Step();
		// A 30-unit trigger with an IslandTrigger around the boat moors it and shows the way back
		// to the ship.
		Assert.Same(island, boat.island);
		Assert.True(boat.enterTheShipTrigger.activeSelf);
		TestScene.Press("ButtonExitFromVehicle");
		Assert.Equal(new[] { true, true, false, true, true, true }, new[] { gc.jumpButton.activeSelf, gc.ButtonAttack.activeSelf, gc.exitVehicleButton.activeSelf, wc.handAnimator.gameObject.activeSelf, wc.gunWeaponContainer.activeSelf, rb.isKinematic });
		// The helm's zone lets go of ButtonTap: a tap at a storage gives its item and no helm.
		Pl.position = boat.GetComponent<Ship>().rum.transform.position;
		Engine.Step();
		TestScene.Press("ButtonTap");
		Assert.True(InventoryBackpack.Instance.HaveItem(ItemType.Rum) && !boat.inVehicle);
		Pl.position = boat.enterTheShipTrigger.transform.position;
		Engine.Step();
		TestScene.Press("ButtonTap");
		// The tap at the ship trigger and the ReturnToShip call log "Back on the ship" only once
		// between them. They leave the player at outVehiclePosition, hide the trigger and clear
		// the island's boat.
		boat.ReturnToShip();
		Assert.True(Vector3.Distance(boat.outVehiclePosition.position, Pl.position) < 0.01f);
		Assert.False(boat.enterTheShipTrigger.activeSelf);
		Assert.Null(island.boat);
		Assert.Single(Engine.Log.FindAll(l => l.StartsWith("Back on the ship")));
	}

	[Fact]
	public void CarBoardsDrivesAndLocksOutAfterExit()
	{
		TestScene.Load();
		var car = Object.FindObjectOfType<VehicleCar>();
		var btn = GameObject.Find("ButtonExitFromVehicle").transform;
		Assert.True(Vector3.Distance(Scene.Start, car.transform.position) < 30);
		Pl.position = car.transform.position;
		Engine.Step();
		Assert.True(car.inCar);
		// Touching the car boards it and shows the exit button at scale 1; exiting shrinks the
		// button to zero.
		Assert.Equal(Vector3.one, btn.localScale);
		var z = car.transform.position.z;
		CrossPlatformInputManager.SetAxis("Vertical", 1);
		Engine.Run(1);
		Assert.True(car.transform.position.z > z + 1);
		Assert.True(Vector3.Distance(car.playerPlace.position, Pl.position) < 0.01f);
		CrossPlatformInputManager.SetAxis("Vertical", 0);
		TestScene.Press(btn.gameObject);
		Assert.True(Pl.GetComponent<AudioSource>().enabled);
		Assert.Equal(Vector3.zero, btn.localScale);
		// Going back right after exiting does not board the car, but after 5 s a second return
		// does.
		for (int i = 0; i < 2; i++)
		{
			Pl.position += Vector3.right * 10;
			Engine.Step();
			Pl.position = car.transform.position;
			Engine.Step();
			Assert.Equal(i == 1, car.inCar);
			Engine.Run(5);
		}
	}

	[Fact]
	public void AirplaneThrottlesYawsAndExitsWithController()
	{
		TestScene.Load();
		var plane = Object.FindObjectOfType<VehicleAirplane>();
		// Lifted 10 up so the plane starts clear of the ground.
		plane.transform.position += Vector3.up * 10; // off the ground
		Pl.position = plane.transform.position;
		Engine.Step();
		Assert.True(plane.inAirplane);
		Assert.False(Pl.GetComponent<CharacterController>().enabled);
		var y = plane.transform.position.y;
		CrossPlatformInputManager.SetAxis("Acceleration", 1);
		CrossPlatformInputManager.SetAxis("QE", 1);
		// Full throttle and QE input for 1 s raise the plane and turn it to a yaw of 20 to 60.
		Engine.Run(1);
		Assert.True(plane.transform.position.y > y + 0.01f);
		Assert.InRange(plane.transform.eulerAngles.y, 20, 60);
		TestScene.Press(GameObject.Find("ButtonExitFromVehicle"));
		Assert.False(plane.inAirplane);
		Assert.True(Pl.GetComponent<AudioSource>().enabled);
		Assert.True(Pl.GetComponent<CharacterController>().enabled);
		// Exiting gives back the character controller, audio and gravity.
		Assert.True(Pl.GetComponent<Rigidbody>().useGravity);
	}

	[Fact]
	public void LadderCarriesPlayerWithGravityOff()
	{
		TestScene.Load();
		var ladder = Object.FindObjectOfType<Ladder>();
		var rb = Pl.GetComponent<Rigidbody>();
		float down = ladder.downPoint.position.y, up = ladder.upPoint.position.y;
		Pl.position = ladder.downPoint.position;
		Engine.Step();
		TestScene.Press("ButtonTap");
		// Tapping at the bottom turns gravity off while climbing.
		Assert.False(rb.useGravity);
		Engine.Run(1);
		// About midway after 1 s, and at the top with gravity back on after 2.1 s; a second tap
		// takes the player down in the same time.
		Assert.InRange(Pl.position.y, (down + up) / 2 - 1, (down + up) / 2 + 1);
		Engine.Run(1.1f);
		Assert.Equal(up, Pl.position.y, 3);
		Assert.True(rb.useGravity);
		TestScene.Press("ButtonTap");
		Engine.Run(2.1f);
		Assert.Equal(down, Pl.position.y, 3);
	}

	[Fact]
	public void ZonesActWhileThePlayerIsInside()
	{
		TestScene.Load();
		var gc = GameController.Instance;
		var pc = gc.playerController;
		var pd = pc.playerData;
		// Warmth starts at 50 so the fire's gain shows, and 1 s at the fire adds 2.
		pd.warmCurrent = 50;
		// A campfire in the player's tile: no tile moves while the player is at it.
		Pl.position = WorldController.Instance.parts.Find(p => p.dx == 0 && p.dy == 0).GetComponentInChildren<CampfireZone>().transform.position;
		Engine.Run(1);
		Assert.True(pd.nearFire);
		Assert.Equal(52f, pd.warmCurrent, 1);
		TestScene.Press("ButtonTap");
		// Tapping at the fire offers only the Torch recipe, with one craft button.
		Assert.Equal(new[] { "Torch" }, gc.craftwindow.GetComponent<CraftWindow>().shown.ConvertAll(r => r.name));
		Assert.Equal(new[] { "ButtonCraft 0" }, System.Array.ConvertAll(gc.craftwindow.GetComponentsInChildren<UnityEngine.EventSystems.EventTrigger>(), b => b.name));
		// Unpauses the game after the tap opened the window.
		gc.SetPause(false);
		Pl.position = Object.FindObjectOfType<WaterSwimBarrier>().transform.position;
		Engine.Run(1);
		Assert.False(pd.nearFire);
		Assert.Equal(52f, pd.warmCurrent, 1);
		// Inside the swim barrier the swim speed is 0.2 and warmth no longer rises; 10 units away
		// the speed is 4.
		Assert.Equal(0.2f, pc.fps.m_SwimSpeed, 3);
		Pl.position += Vector3.right * 10;
		Engine.Run(1);
		Assert.Equal(4f, pc.fps.m_SwimSpeed, 3);
	}
}
