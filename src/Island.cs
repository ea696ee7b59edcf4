/*
 * Spawns resource props at the island's points and, when a chest is set, arms a guard fight whose
 * reward chest opens once every guard is reported dead. SpawnBots resets the death count that
 * BotIsDead advances, so it must run first.
 */
using UnityEngine;

public class Island : MonoBehaviour, BotInformer
{
    public Transform[] points;
    [HideInInspector]
    public int[] resources;
    [HideInInspector]
    public int islandIdent;
    public BotSpawnPoint[] botPoints;
    public GameObject closedChest;
    public LootItem chest;

    public int numberOfBots;
    public int deadBots;

    public void SpawnResources()
    {
        for(int i = 0; i < points.Length; i++)
        {
            GameObject go = Instantiate(WorldController.Instance.resources[resources[i]].prefab);
            go.transform.SetParent(points[i]);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, Random.Range(0,360),0));
        }
    }

    public void SpawnBots()
    {
        deadBots = 0;
        if (chest)
        {
            // Integer Random.Range excludes 3, so one or two guards, paying 25 or 50; with three
            // bot points, disabling the first 3 - n leaves n active.
            numberOfBots = Random.Range(1, 3);
            chest.money = 25 * numberOfBots;
            chest.gameObject.SetActive(false);
            closedChest.gameObject.SetActive(true);
            for (int i = 0; i < 3-numberOfBots; i++)
                botPoints[i].gameObject.SetActive(false);
        }
    }

    void BotInformer.BotIsDead(BotController bot)
    {
        deadBots++;
        // Equality makes the chest swap happen once, on the last guard's death.
        if(deadBots == numberOfBots)
        {
            closedChest.SetActive(false);
            chest.gameObject.SetActive(true);
        }
        print(name + " + " + bot.name);
    }
}
