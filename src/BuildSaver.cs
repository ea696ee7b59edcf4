/*
 * Records placed objects in a fixed-size ring of Build slots and stores them in PlayerPrefs under
 * keys made from "bd", the slot index and a field name. AddBuild fills the next slot, and
 * ClearBuild marks a slot empty by setting its type to ItemType.Fists. SaveAllBuilds writes every
 * slot, storing x and z relative to the world part at dx 0, dy 0. LoadAllBuilds reads the same
 * keys, instantiates prefabs around that part's current position and registers each one again
 * through AddBuild. Update triggers the load once, shortly after start.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Build
{
    public ItemType it;
    public float x, y, z;
    public float a, b, c;

    public LootItem lootM;
    public ItemType[] typeM;
    public int[] countM;
    public int Length;

    public GameObject G_O;
}

public class BuildSaver : MonoBehaviour
{
    private static BuildSaver _instance;

    public Build[] builds;
    public int currentNum;
    private int k = 0;
    private GameObject g;

    /// <summary>
    /// Finds the scene's BuildSaver on first access and caches it.
    /// </summary>
    public static BuildSaver Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<BuildSaver>();
            return _instance;
        }
    }

    /// <summary>
    /// Advances currentNum before writing and wraps to 0 at the array length, so the oldest slot is
    /// overwritten; e.g. with 4 slots and currentNum 3, the next build lands in slot 0.
    /// SaveAllBuilds later reads the live transform through G_O rather than these snapshot values.
    /// </summary>
    public void AddBuild(ItemType it, Transform tr)
    {
        currentNum++;
        if (currentNum >= builds.Length)
        {
            currentNum = 0;
        }

        builds[currentNum].it = it;
        builds[currentNum].x = tr.position.x;
        builds[currentNum].y = tr.position.y;
        builds[currentNum].z = tr.position.z;
        builds[currentNum].a = tr.rotation.eulerAngles.x;
        builds[currentNum].b = tr.rotation.eulerAngles.y;
        builds[currentNum].c = tr.rotation.eulerAngles.z;
        builds[currentNum].G_O = tr.gameObject;
        builds[currentNum].lootM = null;

        if (tr.GetComponent<LootItem>())
        {
            builds[currentNum].lootM = tr.GetComponent<LootItem>();
        }
    }

    /// <summary>
    /// Marks every slot whose object matches as empty; the slot's other fields stay until AddBuild
    /// overwrites them.
    /// </summary>
    public void ClearBuild(GameObject target2destroy)
    {
        for (int i = 0; i < builds.Length; i++)
        {
            if (builds[i].G_O == target2destroy)
            {
                builds[i].it = ItemType.Fists;
            }
        }
    }

    /// <summary>
    /// The type key is deleted for every slot, but position and loot keys are deleted only for
    /// slots that are non-empty in memory, using the current lootM count.
    /// </summary>
    public void ClearAllBuilds()
    {
        for (int i = 0; i < builds.Length; i++)
        {
            PlayerPrefs.DeleteKey("bd" + i + "t");
            if (builds[i].it != ItemType.Fists)
            {
                PlayerPrefs.DeleteKey("bd" + i + "x");
                PlayerPrefs.DeleteKey("bd" + i + "y");
                PlayerPrefs.DeleteKey("bd" + i + "z");
                PlayerPrefs.DeleteKey("bd" + i + "a");
                PlayerPrefs.DeleteKey("bd" + i + "b");
                PlayerPrefs.DeleteKey("bd" + i + "c");

                if (builds[i].lootM != null)
                {
                    PlayerPrefs.DeleteKey("bd" + i + "Lenght");
                    for (int j = 0; j < builds[i].lootM.loot.Count; j++)
                    {
                        PlayerPrefs.DeleteKey("bd" + i + "type" + j);
                        PlayerPrefs.DeleteKey("bd" + i + "count" + j);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The type key is written for every slot, so an emptied slot replaces whatever was saved there
    /// before, and loading then skips it.
    /// </summary>
    public void SaveAllBuilds()
    {
        // Positions are kept relative to the centre tile, as tiles are saved around the player's.
        Vector3 centre = WorldController.Instance.parts.Find(p => p.dx == 0 && p.dy == 0).transform.position;
        for (int i = 0; i < builds.Length; i++)
        {
            PlayerPrefs.SetString("bd" + i + "t", builds[i].it.ToString());
            if (builds[i].it != ItemType.Fists)
            {
                PlayerPrefs.SetFloat("bd" + i + "x", builds[i].G_O.transform.position.x - centre.x);
                PlayerPrefs.SetFloat("bd" + i + "y", builds[i].G_O.transform.position.y);
                PlayerPrefs.SetFloat("bd" + i + "z", builds[i].G_O.transform.position.z - centre.z);
                PlayerPrefs.SetFloat("bd" + i + "a", builds[i].G_O.transform.rotation.eulerAngles.x);
                PlayerPrefs.SetFloat("bd" + i + "b", builds[i].G_O.transform.rotation.eulerAngles.y);
                PlayerPrefs.SetFloat("bd" + i + "c", builds[i].G_O.transform.rotation.eulerAngles.z);

                if (builds[i].lootM != null)
                {
                    // Only each entry's item and maxCount are stored; LoadAllBuilds uses that
                    // count for both bounds.
                    PlayerPrefs.SetInt("bd" + i + "Lenght", builds[i].lootM.loot.Count);
                    for (int j = 0; j < builds[i].lootM.loot.Count; j++)
                    {
                        PlayerPrefs.SetString("bd" + i + "type" + j, builds[i].lootM.loot[j].item.ToString());
                        PlayerPrefs.SetInt("bd" + i + "count" + j, builds[i].lootM.loot[j].maxCount);
                    }
                }
            }
        }

        StartCoroutine(GameController.Instance.offsave());
        PlayerPrefs.SetInt("currentNum", currentNum);
    }

    /// <summary>
    /// currentNum is 0 before any object is re-added, so restored builds fill slots from 1 upward
    /// in saved order, whatever their old indices.
    /// </summary>
    public void LoadAllBuilds()
    {
        currentNum = PlayerPrefs.HasKey("currentNum") ? PlayerPrefs.GetInt("currentNum") : 0;
        currentNum = 0;
        Vector3 centre = WorldController.Instance.parts.Find(p => p.dx == 0 && p.dy == 0).transform.position;

        for (int i = 0; i < builds.Length; i++)
        {
            if (PlayerPrefs.HasKey("bd" + i + "t"))
            {
                if (PlayerPrefs.GetString("bd" + i + "t") != ItemType.Fists.ToString())
                {
                    // Adding the saved offsets to the centre part's current position places builds
                    // relative to that part even if it has moved since saving.
                    GameObject g = Instantiate(ItemsSetup.Instance.GetPrefab(PlayerPrefs.GetString("bd" + i + "t")), centre + new Vector3(PlayerPrefs.GetFloat("bd" + i + "x"),
                    PlayerPrefs.GetFloat("bd" + i + "y"), PlayerPrefs.GetFloat("bd" + i + "z")), Quaternion.Euler(PlayerPrefs.GetFloat("bd" + i + "a"),
                    PlayerPrefs.GetFloat("bd" + i + "b"), PlayerPrefs.GetFloat("bd" + i + "c")));
                    AddBuild(ItemsSetup.Instance.GetType(PlayerPrefs.GetString("bd" + i + "t")), g.transform);

                    // Chest loot is rebuilt from the saved entries with generation switched off.
                    // minCount equals maxCount, so the amount is fixed. Missing keys give zero
                    // entries, type "None" and count 0.
                    if (g.GetComponent<Chest>())
                    {
                        int lenght = PlayerPrefs.GetInt("bd" + i + "Lenght", 0);
                        Chest c = g.GetComponent<Chest>();
                        c.loot = new List<Loot>();
                        c.generate = false;
                        for (int j = 0; j < lenght; j++)
                        {
                            c.loot.Add(new Loot());
                            c.loot[j].item = ItemsSetup.Instance.GetType(PlayerPrefs.GetString("bd" + i + "type" + j, "None"));
                            c.loot[j].maxCount = PlayerPrefs.GetInt("bd" + i + "count" + j, 0);
                            c.loot[j].minCount = c.loot[j].maxCount;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Increments k for ten frames, then calls LoadAllBuilds and sets k to 20, so neither branch
    /// runs again.
    /// </summary>
    void Update()
    {
        if (k < 10)
        {
            k++;
        }
        else if (k == 10)
        {
            k = 20;
            LoadAllBuilds();
        }
    }
}
