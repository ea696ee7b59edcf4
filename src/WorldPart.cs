/*
 * A world tile at grid coordinates dx, dy holds anchor points, each of which may carry one island.
 * Generate fills points at random, Saving writes each point's island index, rotation and resource
 * values to PlayerPrefs, and Loading rebuilds islands from those keys. Generate and Loading both
 * create islands through CreateIsland, which instantiates a prefab from WorldController's island
 * list under the point. A collider tagged Player entering the trigger reports this tile's
 * coordinates to WorldController.
 */
using UnityEngine;

public class WorldPart : MonoBehaviour {

    [Header("Stats")]
    public int dx;
    public int dy;

    [Header("References")]
    public Transform[] points;
    public Transform[] resources;

    public void Clean()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed and GetChild(j)
        // stays valid for the whole inner loop.
        for(int i = 0; i < points.Length; i++)
        {
            for(int j = 0; j < points[i].childCount; j++)
            {
                Destroy(points[i].GetChild(j).gameObject);
            }
        }
    }

    /// <summary>
    /// Keys are "dx dy" plus a tag and indices. The resource key joins i and j with no separator,
    /// so point 1 resource 12 and point 11 resource 2 both give "_res112".
    /// </summary>
    public void Saving()
    {
        // For dx = 2 and dy = -1 the prefix is "2 -1", so the first island key is "2 -1_isl0".
        string prefix = dx.ToString() + " " + dy.ToString();
        for(int i = 0; i < points.Length; i++) //scanning all points
        {
            Island isl = points[i].GetComponentInChildren<Island>(); //try get island
            if (isl)
            {
                // -1 marks an empty point, matching the default Loading uses for a missing key.
                PlayerPrefs.SetInt(prefix + "_isl" + i, isl.islandIdent); //saved island num
                // Only the Y angle is kept, rounded to whole degrees; for example, 89.6 is stored
                // as 90.
                PlayerPrefs.SetInt(prefix + "_rot" + i, Mathf.RoundToInt(isl.transform.localRotation.eulerAngles.y));
                for(int j = 0; j < isl.resources.Length; j++)
                {
                    PlayerPrefs.SetInt(prefix + "_res" + i + j, isl.resources[j]);
                }
            }
            else
            {
                PlayerPrefs.SetInt(prefix + "_isl" + i, -1);
            }
        }
    }

    public void Loading()
    {
        string prefix = dx.ToString() + " " + dy.ToString();
        for (int i = 0; i < points.Length; i++)
        {
            // A point with no saved key reads as -1 and stays empty.
            int num = PlayerPrefs.GetInt(prefix + "_isl" + i, -1);
            if(num >= 0)
            {
                Island isl = CreateIsland(num, points[i]);
                isl.transform.localRotation = Quaternion.Euler(new Vector3(0, PlayerPrefs.GetInt(prefix + "_rot" + i, 0), 0));
                // The resource count comes from the island prefab's points, not from what was
                // saved.
                isl.resources = new int[isl.points.Length];
                for (int j = 0; j < isl.resources.Length; j++)
                {
                    isl.resources[j] = PlayerPrefs.GetInt(prefix + "_res" + i + j, 0);
                }
                // The resources array is filled before these calls, in the same order Generate
                // uses.
                isl.SpawnResources();
                isl.SpawnBots();
            }
        }
    }

    public void Generate()
    {
        for (int i = 0; i < points.Length; i++)
        {
            // The integer overload excludes the upper bound, so this returns 0 or 1, giving each
            // point an even chance of an island.
            if (Random.Range(0, 2)== 1)
            {
                // The exclusive upper bound keeps the index within the islands array.
                int num = Random.Range(0, WorldController.Instance.islands.Length);
                Island isl = CreateIsland(num, points[i]);
                isl.transform.localRotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));
                isl.resources = new int[isl.points.Length];
                for (int j = 0; j < isl.resources.Length; j++)
                {
                    isl.resources[j] = WorldController.Instance.GetRandomItem();
                }
                isl.SpawnResources();
                isl.SpawnBots();
            }
        }
    }

    Island CreateIsland(int island, Transform at)
    {
        GameObject go = Instantiate(WorldController.Instance.islands[island]);
        go.transform.SetParent(at);
        go.transform.localPosition = Vector3.zero;
        // The prefab index is stored on the island so that Saving can write it and Loading can
        // pass it back here.
        go.GetComponent<Island>().islandIdent = island;
        return go.GetComponent<Island>();
    }
    
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            print(col.gameObject.name);
            print(GameController.Instance.pltr.position);
            // Reports this tile's grid coordinates as the player's new position.
            WorldController.Instance.PlayerMovedTo(dx, dy);
        }
    }

    // Use this for initialization
    void Start () {
	
	}
}
