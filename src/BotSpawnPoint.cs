/*
 * Spawns bots near the player at a marker. Start prepares chance tables and tries one spawn, and
 * Update retries every list timer. Each try picks the first bot list matching the player's level,
 * then checks day time, a scene-wide cap on the static allBots, a random percent, a per-point cap,
 * the player's distance and spacing from existing bots. Only then does it instantiate a prefab
 * drawn by cumulative chance. Spawned bots are parented here and tracked in currentBots and
 * allBots until RemoveBot or their own cleanup drops them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotSpawnPoint : MonoBehaviour
{
	public DayTime dayTimeSpawn;

	[Header("Наборы ботов")]
	[SerializeField] private List<BotList> botLists;

	[Header("Список ботов текущей точки")]
	public List<GameObject> currentBots;
	/// <summary>
	/// Shared by all points and also pruned by BotController, so maxBotsInScene is compared against
	/// every tracked bot.
	/// </summary>
	public static List<GameObject> allBots;

	[System.Serializable]
	private class BotList
	{
		[Header("Списки префабов ботов")]
		public List<Bot> bots;
		public int minPlayerLevel;
	
		[Header("Основные параметры")]
		public float maxInstanceDistance = 180;
		public float minInstanceDistance = 70;
		public float timer = 3;
		public int randomInstancePercent = 50;
		public int maxBotsInSpawnPoint = 4;
		public int maxBotsInScene = 10;
		public int maxPlayerLevel = 1;
	}

	[System.Serializable]
	private class Bot
	{
		public string name;
		public GameObject prefab;
		[SerializeField]
		[Range(0, 100)]
		[Tooltip("Шанс появления этого бота. После старта это значение пересчитывается в зависимости от других ботов")]
		public int chance;
	}

	private Transform pltr;
	private Transform wtrtr;

	private float spawnTimer;
	private float lastTimer;

	void Start()
	{
		// The marker mesh is removed so the point is invisible in play.
		Destroy(GetComponent<MeshRenderer>());
		Destroy(GetComponent<MeshFilter>());
		pltr = GameController.Instance.pltr;
		wtrtr = GameController.Instance.wttr;
		currentBots = new List<GameObject>();
		// allBots is static and shared by all points, so only the first Start makes it.
		if (allBots == null)
			allBots = new List<GameObject>();

		// With no lists the timer is set to 1000 seconds, and GetCurrentBotList returns null
		// anyway.
		if (botLists.Count == 0){
			spawnTimer = 1000f;
			lastTimer = 0f;
		}else{
			// A random start from -3 to timer - 3 staggers the points; a negative value makes the
			// first Update try at once.
			spawnTimer = Random.Range(-3f, botLists[0].timer - 3f);
			lastTimer = botLists[0].timer;
		}
		foreach (var botL in botLists) {
			RecalcBotChances(botL.bots);
		}
		// This first attempt skips Update's day, scene-cap and percent checks.
		CreateBot();
	}

	/// <summary>
	/// Turns weights into cumulative percent thresholds in place for CreateBot's search. With
	/// weights 1 and 3 the total is 4, so the thresholds become 25 and 25 + 75 = 100. It must run
	/// only once per list.
	/// </summary>
	void RecalcBotChances(List<Bot> bots)
	{
		int total = 0;
		for (int i = 0; i < bots.Count; i++) {
			total += bots[i].chance;
		}
		int sum = 0;
		for (int i = 0; i < bots.Count; i++) {
			bots[i].chance = Mathf.CeilToInt((float)bots[i].chance / total * 100) + sum;
			sum = bots[i].chance;
		}
	}

	void Update()
	{
		// Every list timer one spawn is tried, by the day time, the scene's bot limit and the chance.
		spawnTimer -= Time.deltaTime;
		if (spawnTimer <= 0)
		{
			BotList botlist = GetCurrentBotList();
			if (botlist != null)
			{
				lastTimer = botlist.timer;
				// Random.Range with ints gives 0 to 99, so randomInstancePercent 50 passes half
				// the time.
				if (CanSpawn() && allBots.Count < botlist.maxBotsInScene && Random.Range(0, 100) < botlist.randomInstancePercent)
					CreateBot(botlist);
			}
			// If no list matches the level, the previous timer is reused.
			spawnTimer = lastTimer;
		}
	}

	public void CreateBot()
	{
		CreateBot(GetCurrentBotList());
	}

	private bool CanSpawn()
	{
		// A DayNightSurvival time of 0.3 splits the cycle: Day points spawn at or above it, Night
		// points below it, and any other setting always spawns.
		if (dayTimeSpawn == DayTime.Day)
		{
			if (DayNightSurvival.Instance.time >= 0.3f)
			{
				return true;
			}
		}
		else if (dayTimeSpawn == DayTime.Night)
		{
			if (DayNightSurvival.Instance.time < 0.3f)
			{
				return true;
			}
		}
		else
		{
			return true;
		}

		return false;
	}

	private BotList GetCurrentBotList()
	{
		var playerData = GameController.Instance.playerData;
		
		// The list whose player levels hold the player's level.
		for (int i  = 0; i < botLists.Count; i++) {
			// The first list whose bounds include the level wins, so overlapping ranges favour
			// earlier lists.
			if (botLists[i].minPlayerLevel <= playerData.level && playerData.level <= botLists[i].maxPlayerLevel)
				return botLists[i];
		}
		
		return null;
	}

	private void CreateBot(BotList botlist)
	{
		if (botlist == null){
			return;
		}
		
		List<Bot> bots = botlist.bots;
		if (currentBots.Count < botlist.maxBotsInSpawnPoint)
		{
			var distance = Vector3.Distance(pltr.position, transform.position);
			// The player must be strictly between the min and max distance, 70 and 180 by default.
			if (botlist.minInstanceDistance < distance && distance < botlist.maxInstanceDistance )
			{
				float nearestBot = 99999;
				// Destroyed entries are removed during the scan, with i stepped back. Distances of
				// 0.001 or less are ignored, and an empty list leaves 99999.
				for (int i = 0; i < currentBots.Count; i++) {
					if (currentBots[i] != null){
						distance = Vector3.Distance(currentBots[i].transform.position, transform.position);
						if (0.001f < distance && distance < nearestBot){
							nearestBot = distance;
						}
					}else{
						currentBots.RemoveAt(i--);
					}
				}
				// A new bot needs the nearest existing one to be more than 8 units from the point.
				if (nearestBot > 8){
					int index = 0;
					// Example with thresholds 25 and 100: draws of 0 to 25 pick the first prefab
					// and 26 to 99 the second.
					float val = Random.Range(0, 100);
					// если значение попало в диапазон, спавним определённого бота
					for (index = 0; index < bots.Count; index++) {
						// чтобы это заработало список должен быть расположен по возрастанию
						if (bots[index].chance >= val){
							break;
						}
					}

					var newgameobject = Instantiate(bots [index].prefab, transform.position+Vector3.up, 
						Quaternion.Euler (0, Random.Range (0, 359), 0));
					var bcont = newgameobject.GetComponent<BotController>();
					if (bcont){
						// WaterHeight is set 2 units below the water transform.
						bcont.WaterHeight = wtrtr.position.y - 2;
					}
					newgameobject.transform.SetParent (transform);
					currentBots.Add (newgameobject);
					allBots.Add (newgameobject);
					// An Island parent becomes the informer that is told about this bot's death.
					if (GetComponentInParent<Island>()){
						bcont.informer = GetComponentInParent<Island>();
					}
				}
			}
		}
	}

	public void RemoveBot(GameObject bot)
	{
		if (bot != null){
			currentBots.Remove(bot);
			allBots.Remove(bot);
		}
	}
}
