// The host's part: the game's scene, built in code from the project's classes as Unity would load
// the scene file (fields set, then Awake; the stand-in gives serialized lists, arrays and events
// their empty defaults, as Unity's serializer does). Art is blank: plain objects, colliders and empty clips.
// No game rule lives here; the tests build their scenes with it too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityStandardAssets.Characters.FirstPerson;
using Pathfinding;

/// <summary>
/// Static builder for the main scene and the test screen. Build makes every object, prefab and UI
/// control in one pass and wires them through public fields, reflection and persistent listeners.
/// Objects made later in Build are reached from earlier controls only inside lambdas, which look
/// them up when clicked.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The layout is placed from this point: the player starts one unit above it, the ship starts
	/// on it, and the land, wildlife, fish and the six ship spawn points sit at offsets from it.
	/// </summary>
	public static readonly Vector3 Start = new Vector3(200, 0, 200);

	/// <summary>
	/// SetParent with worldPositionStays false keeps no world pose, so position is always local to
	/// the parent. With no parent it is a world position, and it defaults to the origin.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	// Unity's serializer sets private [SerializeField] fields; the host does it by reflection.
	public static void Set(object target, string field, object value)
	{
		// The field is looked up by exact name on the runtime type of target. A name that is not
		// found gives a null FieldInfo, and SetValue then throws. This lookup does not return a
		// base class's private fields.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// Center defaults to zero, so the box sits on the object's origin. Callers pass a center to
	/// lift a box, such as the 4-high resource box centred at y 2 so it stands on the ground.
	/// </summary>
	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger, Vector3 center = default(Vector3))
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Label, Picture and Sound each add one child object under parent, carrying the single
	/// component they return.
	/// </summary>
	public static Text Label(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Text>();
	}

	static Image Picture(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Image>();
	}

	static AudioSource Sound(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<AudioSource>();
	}

	// A tap zone: while the player is inside, the shared ButtonTap runs tap (a persistent
	// listener, as the Inspector holds it).
	public static ButtonTrigger TapZone(GameObject go, Vector3 size, UnityAction tap)
	{
		// The box is a trigger, so the player walks into the zone instead of being blocked by it.
		Box(go, size, true);
		var button = go.AddComponent<ButtonTrigger>();
		// This name must match the inactive ButtonTap object made in Build; every tap zone is
		// given that one shared control.
		button.orYouCanFindByName = "ButtonTap";
		button.tapEvent.AddPersistentListener(tap);
		return button;
	}

	// A UI element: an EventTrigger entry of that type whose persistent listeners run in turn.
	public static GameObject Press(GameObject go, EventTriggerType type, params UnityAction[] calls)
	{
		var entry = new EventTrigger.Entry { eventID = type };
		foreach (var call in calls)
			entry.callback.AddPersistentListener(data => call());
		go.AddComponent<EventTrigger>().triggers.Add(entry);
		return go;
	}

	public static GameObject Button(string name, Transform parent, params UnityAction[] calls)
	{
		return Press(Obj(name, parent), EventTriggerType.PointerClick, calls);
	}

	/// <summary>
	/// Fills a nine-entry table from its index. Build reads index i as ship type i % 3 and size i /
	/// 3 (integer division), so i = 5 is type 2 at size 1.
	/// </summary>
	static T[] Nine<T>(Func<int, T> value)
	{
		var a = new T[9];
		for (int i = 0; i < 9; i++)
			a[i] = value(i);
		return a;
	}

	public static void Build()
	{
		// Player
		var player = Obj("FPSController", null, Start + Vector3.up);
		// Tag and layer are both looked up by name, so the project must define them.
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		var cc = player.AddComponent<CharacterController>();
		cc.height = 2;
		cc.radius = 0.5f;
		var prb = player.AddComponent<Rigidbody>();
		// Kinematic, so physics forces do not move the player's body.
		prb.isKinematic = true;
		player.AddComponent<AudioSource>();
		var fps = player.AddComponent<FirstPersonController>();
		var pd = player.AddComponent<PlayerData>();
		var pc = player.AddComponent<PlayerController>();
		pc.fps = fps;
		pc.playerData = pd;
		// The camera sits 0.8 above the player's centre, just under the top of the 2-high
		// controller, whose top is 1 above centre.
		var cam = Obj("Main Camera", player.transform, new Vector3(0, 0.8f, 0));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// A second collider tagged Player for the world's tiles: it stays on while a vehicle turns the
		// CharacterController off. It sits below the player, out of the zones that would count it twice.
		var probe = Obj("WorldProbe", player.transform, Vector3.down * 10);
		probe.tag = "Player";
		Box(probe, Vector3.one, true);

		var water = Obj("Water");
		water.layer = LayerMask.NameToLayer("Water");

		// UI
		var gui = Obj("ScreenGameGUI");
		// The shared tap control is an EventTrigger with one empty entry, and it starts inactive.
		var tap = Obj("ButtonTap", gui.transform).AddComponent<EventTrigger>();
		tap.triggers.Add(new EventTrigger.Entry());
		tap.gameObject.SetActive(false);
		var hud = Obj("HealthBarResources", gui.transform).AddComponent<HealthBarResources>();
		hud.bar = Obj("Bar", hud.transform);
		hud.ind = Picture("Fill", hud.bar.transform);
		hud.text = Label("Name", hud.bar.transform);
		hud.eliteImage = Obj("Elite", hud.transform);

		var gc = Obj("GameController").AddComponent<GameController>();
		gc.pltr = player.transform;
		gc.wttr = water.transform;
		gc.playerData = pd;
		gc.playerController = pc;
		gc.healthBarForResources = hud;
		gc.ScreenGameGUI = gui;
		gc.playingPanel = Obj("PlayingPanel", gui.transform);
		gc.inventoryPanel = Obj("InventoryPanel", gui.transform);
		gc.inventorywindow = Obj("InventoryWindow", gc.inventoryPanel.transform);
		gc.craftwindow = Obj("CraftWindow", gc.inventoryPanel.transform);
		gc.ButtonAttack = Obj("ButtonAttack", gc.playingPanel.transform);
		gc.MarketButton = Obj("MarketButton", gc.playingPanel.transform);
		// The lambda reads ShipsController.Instance and its playerShip when clicked, not now,
		// because ShipsController is only made near the end of Build.
		gc.exitVehicleButton = Button("ButtonExitFromVehicle", gc.playingPanel.transform, () => ShipsController.Instance.playerShip.GetComponent<VehicleBoat>().Exit());
		gc.jumpButton = Obj("ButtonJump", gc.playingPanel.transform);
		gc.boardingButton = Button("ButtonBoarding", gc.playingPanel.transform, gc.BoardNearestShip);
		gc.boardingObject = Obj("Boarding", gc.playingPanel.transform);
		gc.boardingPlayerAllyText = Label("Allies", gc.boardingObject.transform);
		gc.boardingEnemiesText = Label("Enemies", gc.boardingObject.transform);
		gc.rewardText = Label("Reward", gc.playingPanel.transform);
		// Opening the inventory pauses and swaps the playing panel for the inventory panel. It
		// always shows the inventory window with the craft window closed, in that order.
		Button("ButtonInventory", gc.playingPanel.transform, () => gc.SetPause(true), () => gc.playingPanel.SetActive(false), () => gc.inventoryPanel.SetActive(true),
			() => gc.inventorywindow.SetActive(true), () => gc.craftwindow.SetActive(false));
		// Closing undoes the pause and the panel swap but leaves the two windows as they are; the
		// next open resets them.
		Button("ButtonClose", gc.inventoryPanel.transform, () => gc.SetPause(false), () => gc.playingPanel.SetActive(true), () => gc.inventoryPanel.SetActive(false));
		Button("ButtonTestScreen", gc.playingPanel.transform, gui.AddComponent<SceneSwaper>().NextScene);
		// Panels are created active and built into; the inventory panel, the HUD exit button and
		// the boarding box are hidden only after their children are in place.
		gc.inventoryPanel.SetActive(false);
		gc.exitVehicleButton.SetActive(false);
		gc.boardingObject.SetActive(false);

		// Indexed like Nine's tables, level is (i % 3) + (i / 3) + 1: type 0 at size 0 gives 1, i
		// = 5 (type 2, size 1) gives 4, and i = 8 gives 5.
		gc.levelValue = new[] { 1, 2, 3, 2, 3, 4, 3, 4, 5 };
		// These tables rise by size tier only. Crew is 2, 3 and 4 for sizes 0 to 2, e.g. i = 7
		// gives 2 + 7 / 3 = 4. Arsenal steps 10, 15, 20 and ship health 100, 150, 200.
		gc.crewSize = Nine(i => 2 + i / 3);
		gc.rumValue = Nine(i => 2 + i / 3);
		gc.arsenalValue = Nine(i => 10 + 5 * (i / 3));
		gc.powderValue = Nine(i => 5 + 5 * (i / 3));
		gc.cannonballValue = Nine(i => 5 + 5 * (i / 3));
		gc.shipHealth = Nine(i => 100f + 50 * (i / 3));
		// Each material is named type then size from the same index split, e.g. i = 4 names type 1
		// with size 1.
		gc.shipMaterials = Nine(i => new Material(((ShipType)(i % 3)) + " " + ((ShipSize)(i / 3))));

		// One bot prefab per faction, each in a one-element array. The numbers are health then
		// damage, in the order BotPrefab takes them.
		gc.royalBots = new[] { BotPrefab("Royal sailor", BotType.Human, BotAggressiveness.Aggressive, 30, 4) };
		gc.pirateBots = new[] { BotPrefab("Pirate", BotType.Human, BotAggressiveness.Aggressive, 30, 5) };
		gc.deadBots = new[] { BotPrefab("Dead sailor", BotType.Human, BotAggressiveness.Aggressive, 40, 5) };
		// The argument is cast to ShipSize, so both arrays are ordered by that enum's first three
		// values.
		gc.ships = new[] { ShipPrefab(0), ShipPrefab(1), ShipPrefab(2) };
		gc.enemyShips = new[] { EnemyShipPrefab(0), EnemyShipPrefab(1), EnemyShipPrefab(2) };

		// Craft window
		var cw = gc.craftwindow.AddComponent<CraftWindow>();
		cw.container = Obj("Rows", cw.transform).transform;
		// The ingredient row prefab holds a background Image, an icon, a text and the line image
		// IngredientItem keeps.
		var row = Engine.Prefab("IngredientRow");
		row.AddComponent<Image>();
		Picture("Image", row.transform);
		Label("Text", row.transform);
		row.AddComponent<IngredientItem>().lineImage = Picture("Line", row.transform);
		cw.ingredientPrefab = row;
		cw.cooldown = Obj("Cooldown", gui.transform).AddComponent<CooldownController>();
		cw.cooldown.cooldown = Obj("Panel", cw.cooldown.transform);
		cw.cooldown.cooldownArrow = Obj("Arrow", cw.cooldown.transform);
		cw.cooldown.cooldownArrow.AddComponent<RectTransform>();
		cw.cooldown.cooldown.SetActive(false);
		cw.cooldown.cooldownArrow.SetActive(false);
		// Recipe order is button order: button i calls Craft(i). Unset fields keep their defaults.
		// Only Wall (2) and Arrow (5) set resultCount, only Wall sets LvlNeed, and only Chest
		// needs an item, the Hammer.
		cw.recipes = new[] {
			new CraftingRecipe { name = "Torch", recList = RecipeList.Campfire, result = ItemType.Torch, ingredients = new[] { new CraftingIngredient { type = ItemType.Wood, count = 2 } }, needItems = new ItemType[0], craftTime = 1 },
			new CraftingRecipe { name = "Chest", recList = RecipeList.Workbench, result = ItemType.Chest, ingredients = new[] { new CraftingIngredient { type = ItemType.Wood, count = 5 } }, needItems = new[] { ItemType.Hammer }, craftTime = 2 },
			new CraftingRecipe { name = "Wall", recList = RecipeList.Workbench, result = ItemType.Wall, resultCount = 2, ingredients = new[] { new CraftingIngredient { type = ItemType.Stone, count = 4 } }, needItems = new ItemType[0], LvlNeed = 2 },
			new CraftingRecipe { name = "Hammer", recList = RecipeList.Workbench, result = ItemType.Hammer, ingredients = new[] { new CraftingIngredient { type = ItemType.Wood, count = 2 }, new CraftingIngredient { type = ItemType.Stone, count = 1 } }, needItems = new ItemType[0] },
			new CraftingRecipe { name = "Axe", recList = RecipeList.Workbench, result = ItemType.Axe, ingredients = new[] { new CraftingIngredient { type = ItemType.Wood, count = 2 }, new CraftingIngredient { type = ItemType.Stone, count = 2 } }, needItems = new ItemType[0] },
			new CraftingRecipe { name = "Bow", recList = RecipeList.Workbench, result = ItemType.Bow, ingredients = new[] { new CraftingIngredient { type = ItemType.Wood, count = 3 } }, needItems = new ItemType[0] },
			new CraftingRecipe { name = "Arrow", recList = RecipeList.Workbench, result = ItemType.Arrow, resultCount = 5, ingredients = new[] { new CraftingIngredient { type = ItemType.Wood, count = 1 } }, needItems = new ItemType[0], craftTime = 1 },
		};
		cw.craftButtons = new GameObject[cw.recipes.Length];
		for (int i = 0; i < cw.recipes.Length; i++)
		{
			// Copies the loop counter. A lambda over i itself would share one variable, and once
			// the loop ends every button would call Craft(7), past the last recipe.
			int index = i;
			cw.craftButtons[i] = Button("ButtonCraft " + i, cw.transform, () => cw.Craft(index));
		}
		// The craft window is hidden only after its buttons are built; opening the inventory keeps
		// it hidden.
		gc.craftwindow.SetActive(false);

		// Weapons
		var wcGo = Obj("WeaponController", cam.transform);
		var wc = wcGo.AddComponent<WeaponController>();
		wcGo.AddComponent<WeaponsStrenght>().WC = wc;
		gc.weaponController = wc;
		wc.lookPoint = cam.transform;
		wc.weaponReloadStats = Label("ReloadStats", gc.playingPanel.transform);
		wc.weaponPercentText = Label("Percent", gc.playingPanel.transform);
		wc.weaponDurabilityBar = Picture("Durability", gc.playingPanel.transform);
		var blood = Engine.Prefab("Blood");
		blood.AddComponent<DestroyMeAfter>().timer = 1;
		wc.bloodPrefab = blood;
		var flare = Obj("Flare", wcGo.transform);
		flare.AddComponent<Light>().intensity = 1;
		flare.AddComponent<MeshRenderer>().material = new Material("Flare");
		wc.fireFlare = flare.AddComponent<WeaponFlash>();
		// Centred 1.5 ahead of the camera, the 2×3×3 trigger reaches from the camera's position to
		// 3 units in front.
		var trigger = Obj("WeaponTrigger", cam.transform, new Vector3(0, 0, 1.5f));
		Box(trigger, new Vector3(2, 3, 3), true);
		wc.trigger = trigger.AddComponent<WeaponTrigger>();
		var hand = Obj("Hand", wcGo.transform);
		wc.handAnimator = hand.AddComponent<Animator>();
		wc.gunWeaponContainer = Obj("Guns", wcGo.transform);

		// Call order sets the order of wc.weapons, and the equip buttons built later come from
		// that list. Melee weapons and tools hang on the hand, guns on the gun container.
		Weapon(wc, hand, "Fists", ItemType.Fists, typeof(UnbreakableMeleeWeapon), 5, 1);
		Weapon(wc, hand, "Knife", ItemType.Knife, typeof(MeleeWeapon), 10, 2);
		Weapon(wc, hand, "Axe", ItemType.Axe, typeof(MeleeWeapon), 8, 4);
		// Negative shares: the repair hammer's swing mends a mast (RepairHammer passes -damage).
		var hammer = Weapon(wc, hand, "Hammer", ItemType.Hammer, typeof(RepairHammer), 0, 5);
		hammer.damageCoefW = hammer.damageCoefS = -1;
		Weapon(wc, hand, "Torch", ItemType.Torch, typeof(Torch), 0, 1);
		Weapon(wc, hand, "FishingRod", ItemType.FishingRod, typeof(FishingRod), 0, 1);
		Weapon(wc, hand, "Rum", ItemType.Rum, typeof(Rum), 0, 1).durabilityOnUse = 50;
		var pistol = (Firearm)Weapon(wc, wc.gunWeaponContainer, "Pistol", ItemType.Pistol, typeof(Firearm), 40, 1);
		pistol.bulletType = ItemType.Bullet;
		pistol.bulletsClipSize = pistol.bulletsInClip = 1;
		pistol.blood = true;
		var pair = (DoublePistol)Weapon(wc, wc.gunWeaponContainer, "DoublePistol", ItemType.DoublePistol, typeof(DoublePistol), 30, 1);
		pair.bulletType = ItemType.Bullet;
		// Pistol copies the pair's itemType and its damage of 30, so it must run after Weapon has
		// set them.
		pair.left = Pistol(pair, "Left");
		pair.right = Pistol(pair, "Right");
		var bow = (Bow)Weapon(wc, hand, "Bow", ItemType.Bow, typeof(Bow), 20, 1);
		bow.arrowType = ItemType.Arrow;
		bow.arrowPlace = Obj("ArrowPlace", bow.transform, new Vector3(0, 0, 0.5f)).transform;
		bow.arrowPrefab = Engine.Prefab("ArrowObject");
		// The arrow object's damage of 20 equals the bow's own damage.
		Obj("Arrow", bow.arrowPrefab.transform).AddComponent<Arrow>().damage = 20;

		// PointerDown rather than click, so an attack starts as soon as the button is pressed.
		Press(gc.ButtonAttack, EventTriggerType.PointerDown, wc.Attack);

		// The scene's managers
		var systems = Obj("Systems");
		var items = systems.AddComponent<ItemsSetup>();
		// Chest and Wall are the only items with a prefab. A placed wall is a resource of health
		// 10 that drops exactly 2 stone, while its recipe turns 4 stone into 2 walls.
		items.items = new[] {
			Item(ItemType.Knife, "Knife"), Item(ItemType.Axe, "Axe"), Item(ItemType.Bullet, "Bullet"),
			Item(ItemType.Arrow, "Arrow"), Item(ItemType.Wood, "Wood"), Item(ItemType.Stone, "Stone"),
			Item(ItemType.Cannonball, "Cannonball"), Item(ItemType.Powder, "Powder"), Item(ItemType.Rum, "Rum"),
			Item(ItemType.Hammer, "Hammer"), Item(ItemType.Torch, "Torch"), Item(ItemType.Pistol, "Pistol"),
			Item(ItemType.DoublePistol, "DoublePistol"), Item(ItemType.Bow, "Bow"), Item(ItemType.FishingRod, "FishingRod"),
			Item(ItemType.Chest, "Chest", ChestPrefab()), Item(ItemType.Wall, "Wall", Resource("Wall", 10, new Loot { item = ItemType.Stone, minCount = 2, maxCount = 2 })),
		};
		items.clothes = new[] {
			new ClothesStats { type = ItemType.Hat, itemName = "Hat", sprite = new Sprite(), slot = Slot.head, DurabilityMax = 1, warmResistance = 0.8f, coldResistance = 0.5f, damageResistance = 0.1f, AddHealth = 10, AddWarm = 5 },
			new ClothesStats { type = ItemType.Shirt, itemName = "Shirt", sprite = new Sprite(), slot = Slot.body, DurabilityMax = 1, warmResistance = 0.9f, coldResistance = 0.8f, damageResistance = 0.2f, AddHealth = 20, AddEnergy = 10, BagSlotAdd = 2 },
		};
		// One equip button per weapon, then one per clothing type. This must follow every Weapon
		// call, since a weapon added after it gets no button. Each foreach pass has its own type,
		// so every lambda equips its own item.
		foreach (var type in wc.weapons.Select(w => w.itemType).Concat(items.clothes.Select(c => c.type)))
			Button("ButtonEquip " + type, gc.inventorywindow.transform, () => gc.Equip(type));
		Button("ButtonPlace Chest", gc.inventorywindow.transform, () => gc.PlaceBuilding(ItemType.Chest));
		Button("ButtonPlace Wall", gc.inventorywindow.transform, () => gc.PlaceBuilding(ItemType.Wall));
		systems.AddComponent<InventoryBackpack>();
		systems.AddComponent<ClothController>().armorStats = Label("Armor", gc.playingPanel.transform);
		systems.AddComponent<SkillController>();
		var journal = systems.AddComponent<LootJournal>();
		journal.text = Label("Journal", gui.transform);
		journal.icon = Picture("JournalIcon", gui.transform);
		systems.AddComponent<FloatedText>().text = Label("Floated", gui.transform);
		systems.AddComponent<DayNightSurvival>();
		var sm = systems.AddComponent<SoundManager>();
		sm.clips = new List<AudioClip> { new AudioClip("wave"), new AudioClip("bird") };
		systems.AddComponent<AdsCounter>();
		var saver = systems.AddComponent<BuildSaver>();
		// Every slot holds a new Build, so none of the ten is null.
		saver.builds = new Build[10];
		for (int i = 0; i < saver.builds.Length; i++)
			saver.builds[i] = new Build();
		// AstarPath holds the A* graph that the enemy ships' AIPath components search.
		Obj("A*").AddComponent<AstarPath>();

		// World
		var world = Obj("World").AddComponent<WorldController>();
		world.water = water;
		world.worldPart = WorldPartPrefab();
		world.resources = new[] {
			new WorldController.Resource { name = "Tree", p = 3, prefab = Resource("Tree", 10, new Loot { item = ItemType.Wood, minCount = 1, maxCount = 3, chance = 50 }) },
			new WorldController.Resource { name = "Rock", p = 1, prefab = Resource("Rock", 20, new Loot { item = ItemType.Stone, minCount = 1, maxCount = 2, chance = 50 }) },
		};
		// Both resources come from Resource and so carry a TreeController. Only the rock's skill
		// is switched to Mining; the tree keeps the default.
		world.resources[1].prefab.GetComponent<TreeController>().skill = Skills.Mining;
		var boar = BotPrefab("Boar", BotType.Animal, BotAggressiveness.Aggressive, 20, 3);
		var deer = BotPrefab("Deer", BotType.Animal, BotAggressiveness.Weak, 15, 1);
		// Each island gets a faction's guard and chest loot: a firearm, a knife or tool, and a
		// piece of clothing. IslandPrefab adds cannonballs to this loot.
		world.islands = new[] {
			IslandPrefab("Island 0", gc.pirateBots[0], new Loot { item = ItemType.Pistol }, new Loot { item = ItemType.Knife }, new Loot { item = ItemType.Hat }),
			IslandPrefab("Island 1", gc.deadBots[0], new Loot { item = ItemType.DoublePistol }, new Loot { item = ItemType.FishingRod }, new Loot { item = ItemType.Shirt }),
		};
		// Wildlife lives off the islands: every bot spawned under an island is one of its guards.
		SpawnPoint("Wildlife", null, Start + new Vector3(0, 0, -120), DayTime.Day, boar, deer);

		// Land beside the ship's deck: a car and an airplane with ground under their wheels, and a cliff
		// with a ladder. The vehicles find their exit button by name at Awake, and Find skips the HUD's
		// inactive one: theirs is active, hidden by scale as their code hides it.
		var land = Obj("Land", null, Start + new Vector3(22, 1, 0));
		// The land box is 2 high around world y 1, so its top is at world y 2. The cliff and the
		// ladder below are placed in its local space.
		Box(land, new Vector3(30, 2, 40), false);
		var car = Vehicle<VehicleCar>("Car", land.transform, new Vector3(-5, 2, -10));
		var plane = Vehicle<VehicleAirplane>("Airplane", land.transform, new Vector3(-5, 2, 10));
		Button("ButtonExitFromVehicle", gui.transform, car.SetInCarFalse, plane.SetInCarFalse).transform.localScale = Vector3.zero;
		// The 6-unit cliff is centred 4 up in land space, so it spans local y 1 to 7 and its top
		// is at world y 8.
		Box(Obj("Cliff", land.transform, new Vector3(8, 4, 0)), new Vector3(6, 6, 6), false);
		var ladder = Obj("Ladder", land.transform, new Vector3(4, 2, 0)).AddComponent<Ladder>();
		ladder.travelTime = 2;
		// Down's 2-high zone is centred on the ladder's foot at land-local y 2, so it spans local
		// y 1 to 3 and rests on the land top.
		ladder.downPoint = TapZone(Obj("Down", ladder.transform), Vector3.one * 2, () => ladder.StartTravel(false)).transform;
		// Up sits 4 along and 6 above the ladder, at land-local (8, 8, 0) over the cliff's centre.
		// Its 2-high box spans local y 7 to 9 and rests on the cliff top.
		ladder.upPoint = TapZone(Obj("Up", ladder.transform, new Vector3(4, 6, 0)), Vector3.one * 2, () => ladder.StartTravel(true)).transform;
		Box(Obj("SwimBarrier", null, Start + new Vector3(-30, 0, 0)), new Vector3(10, 8, 60), true).gameObject.AddComponent<WaterSwimBarrier>();
		Obj("Fish", null, Start + new Vector3(-15, -1, 20)).AddComponent<BotSimpleFish>();
		Obj("Buoy", null, Start + new Vector3(-10, 0, -20)).AddComponent<SimpleRotate>();
		// The HUD's arrow shows the way to the land: its pointer turns to it.
		var arrow = Obj("HomeArrow", gc.playingPanel.transform).AddComponent<CameraPointer>();
		arrow.cameraPointer = Obj("HomeMark", gc.playingPanel.transform).transform;
		arrow.pointer = Obj("Pointer", player.transform).AddComponent<Pointer>().transform;
		arrow.pointer.gameObject.AddComponent<AutoRotate>().target = land.transform;

		// Ships
		var ships = Obj("Ships").AddComponent<ShipsController>();
		ships.shipStartPosition = Obj("ShipStart", null, Start).transform;
		for (int i = 0; i < 6; i++)
			Obj("ShipSpawnPoint " + i, null, Start + Quaternion.Euler(0, i * 60, 0) * Vector3.forward * 310).AddComponent<ShipSpawnPoint>();

		var fish = BotPrefab("Fish", BotType.Fish, BotAggressiveness.Calm, 5, 0);
		// Only the fish may move in water. It spawns 1 unit below Start's level and 90 ahead, at
		// any time of day.
		fish.GetComponent<BotController>().canMoveInWater = true;
		SpawnPoint("Fish spawn", null, Start + new Vector3(0, -1, 90), DayTime.Always, fish);
	}

	// The test screen (build index 1): TestAds writes what the ad SDK and the cloud sheet of its
	// book ("test", shipped as src/cloud/test_characters.csv) loaded.
	public static void TestScreen()
	{
		var canvas = Obj("Canvas");
		var ads = canvas.AddComponent<TestAds>();
		// These three names must match TestAds' private fields exactly, or Set throws.
		Set(ads, "loadingPanel", Obj("LoadingPanel", canvas.transform));
		Set(ads, "charText", Label("CharText", canvas.transform));
		Set(ads, "bookId", "test");
		Button("ButtonReward", canvas.transform, ads.Reward);
		Button("ButtonRestart", canvas.transform, ads.Restart);
	}

	static ItemStats Item(ItemType type, string name, GameObject prefab = null)
	{
		return new ItemStats { type = type, itemName = name, sprite = new Sprite(), prefab = prefab };
	}

	static Weapon Weapon(WeaponController wc, GameObject parent, string name, ItemType type, Type kind, float damage, float baseDamage)
	{
		// Each weapon gets its own child object with a renderer, an audio source and a one-clip
		// sound list named after it.
		var go = Obj(name, parent.transform);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<AudioSource>();
		// AddComponent(Type) returns a Component, so kind must derive from Weapon or this cast
		// throws.
		var w = (Weapon)go.AddComponent(kind);
		w.itemType = type;
		w.damage = damage;
		w.baseDamage = baseDamage;
		w.sounds = new[] { new AudioClip(name) };
		// Appending here is what registers the weapon with the controller; no other code here adds
		// to that list.
		wc.weapons.Add(w);
		return w;
	}

	static SilentPistol Pistol(DoublePistol pair, string name)
	{
		// Each half of the pair is a child SilentPistol that points back to the pair through dp
		// and has its own loaded one-shot clip.
		var go = Obj(name, pair.transform);
		go.AddComponent<MeshRenderer>();
		var p = go.AddComponent<SilentPistol>();
		p.itemType = pair.itemType;
		p.dp = pair;
		p.damage = pair.damage;
		p.bulletType = ItemType.Bullet;
		p.bulletsClipSize = p.bulletsInClip = 1;
		return p;
	}

	public static GameObject Resource(string name, float health, params Loot[] loot)
	{
		var go = Engine.Prefab(name);
		// A solid 1×4×1 box centred 2 up, standing from the object's base to 4 units high.
		Box(go, new Vector3(1, 4, 1), false, new Vector3(0, 2, 0));
		var tree = go.AddComponent<TreeController>();
		tree.treeHealthMax = health;
		tree.experience = 5;
		// The loot array is copied into a new list, so each prefab owns its own list.
		tree.loot = new List<Loot>(loot);
		return go;
	}

	static GameObject ChestPrefab()
	{
		var go = Engine.Prefab("Chest");
		Box(go, new Vector3(1, 1, 1), false);
		var chest = go.AddComponent<Chest>();
		chest.loot = new List<Loot> { new Loot { item = ItemType.Wood, minCount = 1, maxCount = 4, chance = 50 } };
		return go;
	}

	public static GameObject BotPrefab(string name, BotType type, BotAggressiveness behaviour, int health, int damage)
	{
		var go = Engine.Prefab(name);
		// Every bot gets the Animal tag, whatever its BotType.
		go.tag = "Animal";
		go.layer = LayerMask.NameToLayer("Bot");
		var cap = go.AddComponent<CapsuleCollider>();
		cap.height = 2;
		cap.radius = 0.5f;
		// Capsule direction 1 is the Y axis, which makes an upright 2-high capsule.
		cap.direction = 1;
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<AudioSource>();
		var bot = go.AddComponent<BotController>();
		bot.Type = type;
		bot.BehaviourType = behaviour;
		bot.HealthMax = health;
		bot.Damage = damage;
		bot.WithAnimation = true;
		bot.AnimationObject = Obj("Model", go.transform);
		bot.AnimationObject.AddComponent<Animator>();
		bot.AttackingPlace = go.transform;
		bot.soundAttack = Sound("Attack", go.transform);
		bot.soundGetHit = Sound("GetHit", go.transform);
		bot.soundDeath = Sound("Death", go.transform);
		// The health canvas floats 2.5 above the bot and starts hidden.
		bot.canvas = Obj("Canvas", go.transform, new Vector3(0, 2.5f, 0));
		bot.canvas.AddComponent<AutoRotate>();
		bot.icon = bot.canvas.AddComponent<Image>();
		var bar = bot.canvas.AddComponent<BotHealthBar>();
		bar.barIndicatorTransform = Obj("Fill", bot.canvas.transform).transform;
		bar.barBackTransform = Obj("Back", bot.canvas.transform).transform;
		bar.barRenderer = bar.barIndicatorTransform.gameObject.AddComponent<MeshRenderer>();
		bot.canvas.SetActive(false);
		// Adds to a LootItem that must already be on the object, since none is added here. Humans
		// drop 1–2 bullets, and animals and fish 1–2 wood, each at chance 50.
		go.GetComponent<LootItem>().loot.Add(new Loot { item = type == BotType.Human ? ItemType.Bullet : ItemType.Wood, minCount = 1, maxCount = 2, chance = 50 });
		go.AddComponent<SkillObject>().skill = Skills.Hunting;
		return go;
	}

	static GameObject WorldPartPrefab()
	{
		var go = Engine.Prefab("WorldPart");
		// The 400×400 trigger is centred at (200, 0, 200), so the part's origin is a corner and
		// the part covers local 0 to 400 on x and z. All four points lie inside it.
		Box(go, new Vector3(400, 40, 400), true, new Vector3(200, 0, 200));
		var part = go.AddComponent<WorldPart>();
		part.points = new[] {
			Obj("Point 0", go.transform, new Vector3(100, 0, 100)).transform, Obj("Point 1", go.transform, new Vector3(300, 0, 120)).transform,
			Obj("Point 2", go.transform, new Vector3(120, 0, 300)).transform, Obj("Point 3", go.transform, new Vector3(290, 0, 290)).transform,
		};
		return go;
	}

	static GameObject IslandPrefab(string name, GameObject guard, params Loot[] loot)
	{
		var go = Engine.Prefab(name);
		// The 40×40 ground is 2 thick and centred at y −1, so its top is level with the island's
		// origin.
		Box(go, new Vector3(40, 2, 40), false, new Vector3(0, -1, 0));
		var island = go.AddComponent<Island>();
		island.points = new[] {
			Obj("Res 0", go.transform, new Vector3(8, 0, 0)).transform, Obj("Res 1", go.transform, new Vector3(-8, 0, 4)).transform,
			Obj("Res 2", go.transform, new Vector3(0, 0, -10)).transform,
		};
		island.botPoints = new[] {
			SpawnPoint("Guards 0", go.transform, new Vector3(5, 0, 5), DayTime.Always, guard),
			SpawnPoint("Guards 1", go.transform, new Vector3(-5, 0, -5), DayTime.Always, guard),
			SpawnPoint("Guards 2", go.transform, new Vector3(10, 0, -5), DayTime.Always, guard),
		};
		island.closedChest = Obj("ClosedChest", go.transform, new Vector3(0, 0, 12));
		var chest = Obj("Chest", go.transform, new Vector3(0, 0, 12)).AddComponent<Chest>();
		// The collection initializer copies the given loot, then adds 2–5 cannonballs at chance
		// 50, so each island chest built in Build has four entries.
		chest.loot = new List<Loot>(loot) { new Loot { item = ItemType.Cannonball, minCount = 2, maxCount = 5, chance = 50 } };
		island.chest = chest;
		var mooring = Obj("Mooring", go.transform, new Vector3(0, 0, 30));
		// The 20×20 mooring trigger is centred 30 out, so it spans z 20 to 40 and starts at the
		// island's edge.
		Box(mooring, new Vector3(20, 10, 20), true);
		mooring.AddComponent<IslandTrigger>();
		var fire = Obj("Campfire", go.transform, new Vector3(-10, 0, 10));
		var area = fire.AddComponent<CraftArea>();
		area.recList = RecipeList.Campfire;
		// The campfire object is both the tap zone and the craft area; a tap calls Activate on the
		// Campfire recipe list.
		TapZone(fire, new Vector3(6, 4, 6), area.Activate);
		fire.AddComponent<CampfireZone>();
		fire.AddComponent<WarmChanger>().warmValue = 2;
		fire.AddComponent<CraftingObject>().currentType = ItemType.Torch;
		var birds = Obj("Birds", go.transform, new Vector3(0, 8, 0)).AddComponent<TimedSound>();
		// Must match a clip name SoundManager holds; Build gives it "wave" and "bird".
		birds.clipName = "bird";
		birds.minTime = 5;
		birds.maxTime = 20;
		birds.distance = 60;
		BotBorder(go.transform, 40, 40, 2);
		return go;
	}

	// BotController's border: leaving the botBorder over an island or a deck starts a bot's stray count, and
	// Water-layer strips just inside its edges turn it round. Both stand at a walker's height (y).
	static void BotBorder(Transform parent, float width, float length, float y)
	{
		var border = Obj("BotBorder", parent, Vector3.up * y);
		border.tag = "botBorder";
		border.layer = LayerMask.NameToLayer("IslandBotShipBorder");
		Box(border, new Vector3(width, 3, length), true);
		for (int i = 0; i < 4; i++)
		{
			// Passes 0 and 1 place the x edges at +side and −side, and passes 2 and 3 place the z
			// edges. Each 2-thick strip is centred 1 in from the border, so it fills the last 2
			// units: for the island's width of 40, x from 18 to 20.
			float side = i % 2 == 0 ? 1 : -1;
			var edge = Obj("Edge", parent, i < 2 ? new Vector3(side * (width / 2 - 1), y, 0) : new Vector3(0, y, side * (length / 2 - 1)));
			edge.layer = LayerMask.NameToLayer("Water");
			Box(edge, i < 2 ? new Vector3(2, 3, length) : new Vector3(width, 3, 2), true);
		}
	}

	// A BotSpawnPoint's lists are private and serialized: the scene file sets them, here reflection does.
	public static BotSpawnPoint SpawnPoint(string name, Transform parent, Vector3 position, DayTime day, params GameObject[] prefabs)
	{
		var go = Obj(name, parent, position);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<EditorSpawnPoint>().color = Color.red;
		var sp = go.AddComponent<BotSpawnPoint>();
		sp.dayTimeSpawn = day;
		// The nested types are private, so they are found by name with NonPublic, and the list of
		// Bot is built through MakeGenericType.
		var listType = typeof(BotSpawnPoint).GetNestedType("BotList", BindingFlags.NonPublic);
		var botType = typeof(BotSpawnPoint).GetNestedType("Bot", BindingFlags.NonPublic);
		var bots = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(botType));
		foreach (var prefab in prefabs)
		{
			// The true argument lets Activator use a non-public parameterless constructor.
			var bot = Activator.CreateInstance(botType, true);
			Set(bot, "name", prefab.name);
			Set(bot, "prefab", prefab);
			Set(bot, "chance", 1);
			bots.Add(bot);
		}
		var list = Activator.CreateInstance(listType, true);
		Set(list, "bots", bots);
		Set(list, "maxPlayerLevel", 100);
		Set(list, "timer", 5f);
		Set(list, "maxBotsInSpawnPoint", parent != null ? 1 : 2); // one guard on each island point
		var lists = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(listType));
		lists.Add(list);
		Set(sp, "botLists", lists);
		return sp;
	}

	// A car or an airplane: a trigger to board by walking in, its seat and a wheel above the ground. The
	// stand-in's bodies do not collide, so no gravity pulls it through the ground.
	static T Vehicle<T>(string name, Transform parent, Vector3 position) where T : MonoBehaviour
	{
		var go = Obj(name, parent, position);
		var rb = go.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.drag = 1;
		Box(go, new Vector3(2, 2, 4), true);
		var v = go.AddComponent<T>();
		// These four names are looked up on T's runtime type, so VehicleCar and VehicleAirplane
		// must both carry them.
		Set(v, "wheel", Obj("Wheel", go.transform, Vector3.down * 0.5f).transform);
		Set(v, "playerPlace", Obj("Seat", go.transform).transform);
		Set(v, "speed", 10f);
		Set(v, "speedRot", 50f);
		return v;
	}

	static GameObject ShipPrefab(int size)
	{
		// The scale factor by size is 1, 1.5 and 2 for sizes 0, 1 and 2, so size 2 gives a 12×8×32
		// hull box.
		float k = 1 + size * 0.5f;
		var go = Engine.Prefab("Ship " + (ShipSize)size);
		var rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		rb.drag = 1;
		Box(go, new Vector3(6, 4, 16) * k, false, new Vector3(0, 1, 0));
		go.AddComponent<AudioSource>();
		var level = go.AddComponent<ShipWaterLevel>();
		level.deepValue = 3;
		// GetComponent rather than AddComponent: the prefab must already carry the VehicleBoat
		// that the enter, exit and return-aboard setup below writes to.
		var boat = go.GetComponent<VehicleBoat>();
		var ship = go.AddComponent<Ship>();
		ship.size = (ShipSize)size;
		var hull = Obj("Hull", go.transform);
		hull.AddComponent<MeshFilter>();
		ship.meshRenderer = hull.AddComponent<MeshRenderer>();
		level.ship = hull.transform;
		ship.spawnPoints = new[] { Obj("Deck 0", go.transform, new Vector3(-1, 3, 3)).transform, Obj("Deck 1", go.transform, new Vector3(1, 3, -3)).transform };
		// The ram sits at z 8k, the forward end of the 16k-long hull box.
		ship.ram = Obj("Ram", go.transform, new Vector3(0, 0, 8 * k)).AddComponent<Ram>();
		ship.healthBar = Bar("HealthBar", go.transform);
		ship.enemyHealthBar = Bar("EnemyHealthBar", go.transform);
		var mastGo = Obj("Mast", go.transform, new Vector3(0, 4, 0));
		Box(mastGo, new Vector3(1, 8, 1), false);
		var mast = mastGo.AddComponent<Mast>();
		mast.isNonDestroyed = true;
		mast.addSkill = false;
		ship.mast = mast;
		ship.rum = Storage("Rum", go.transform, ItemType.Rum, -3);
		ship.cannonballs = Storage("Cannonballs", go.transform, ItemType.Cannonball, -1);
		ship.powder = Storage("Powder", go.transform, ItemType.Powder, 1);
		ship.arsenal = Storage("Arsenal", go.transform, ItemType.Bullet, 3);
		ship.enemyCannons = new[] { Obj("EnemyCannon L", go.transform), Obj("EnemyCannon R", go.transform) };
		// The cannon sides stand 4k out, just past the hull's half-width of 3k.
		ship.left = Obj("Left", go.transform, new Vector3(-4 * k, 2, 0)).transform;
		ship.right = Obj("Right", go.transform, new Vector3(4 * k, 2, 0)).transform;
		Cannon("Cannon L", ship.left, -90);
		Cannon("Cannon R", ship.right, 90);
		ship.clips = new[] { new AudioClip("creak") };
		// The enter zone and the Helm share one spot at z −6k; the exit point is 2k further
		// forward.
		boat.enterButton = TapZone(Obj("EnterButton", go.transform, new Vector3(0, 3, -6 * k)), new Vector3(2, 4, 2), boat.Enter).gameObject;
		boat.exitButton = Obj("ExitButton", go.transform);
		boat.inVehiclePosition = Obj("Helm", go.transform, new Vector3(0, 3, -6 * k)).transform;
		boat.outVehiclePosition = Obj("Exit", go.transform, new Vector3(0, 3, -4 * k)).transform;
		// The way back aboard from the water, at the waterline around the hull.
		boat.enterTheShipTrigger = TapZone(Obj("EnterTheShip", go.transform, new Vector3(0, -1, 0)), new Vector3(10, 2, 20) * k, boat.ReturnToShip).gameObject;
		// The 10×2×20 box, scaled by k, reaches 2k past the hull on each side and end, and it
		// starts inactive, unlike the enter zone.
		boat.enterTheShipTrigger.SetActive(false);
		var bench = Obj("Workbench", go.transform, new Vector3(0, 3, 0));
		var area = bench.AddComponent<CraftArea>();
		area.recList = RecipeList.Workbench;
		TapZone(bench, new Vector3(4, 4, 4), area.Activate);
		// The deck's bot border matches the hull footprint of 6k by 16k, placed 3 up at deck
		// height.
		BotBorder(go.transform, 6 * k, 16 * k, 3);
		return go;
	}

	// The Torch lights what the weapon trigger lists: colliders tagged "Tree" or "Animal".
	static void Cannon(string name, Transform side, float yaw)
	{
		var go = Obj(name, side);
		// Yaws of −90 and 90 turn the left and right cannons outward.
		go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		go.tag = "Tree";
		Box(go, Vector3.one, false);
		go.AddComponent<Cannon>();
	}

	static StatBar Bar(string name, Transform parent)
	{
		var bar = Obj(name, parent, new Vector3(0, 10, 0)).AddComponent<StatBar>();
		bar.fill = Picture("Fill", bar.transform);
		return bar;
	}

	static Storage Storage(string name, Transform parent, ItemType item, float x)
	{
		// Storages stand on the deck at z 5, spaced 2 apart along x by the x values Build passes:
		// −3, −1, 1 and 3.
		var s = Obj(name, parent, new Vector3(x, 3, 5)).AddComponent<Storage>();
		s.item = item;
		TapZone(s.gameObject, new Vector3(0.8f, 4, 1.2f), s.TryGetItem); // 1.2 apart: the player (1.0) stands in one at a time
		return s;
	}

	static GameObject EnemyShipPrefab(int size)
	{
		var go = Engine.Prefab("EnemyShip " + (ShipSize)size);
		go.AddComponent<AIPath>().speed = 5;
		var es = go.AddComponent<EnemyShip>();
		es.boardingTrigger = Obj("BoardingTrigger", go.transform);
		// The boarding trigger scales like the ship: 14×6×24 at size 0 and 28×12×48 at size 2.
		Box(es.boardingTrigger, new Vector3(14, 6, 24) * (1 + size * 0.5f), true, new Vector3(0, 1, 0));
		es.boardingTrigger.AddComponent<BoardingTrigger>();
		return go;
	}
}
