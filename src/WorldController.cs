/*
 * Keeps a 3x3 grid of world parts, each GRID_SIZE square, around the player. When the player
 * moves, parts that end up two cells away are moved to the opposite side and regenerated. Start
 * creates the nine parts, then either generates and saves them on the first run, tracked by a
 * PlayerPrefs flag, or loads them. Coroutines rescan the A* graph every five seconds and, after a
 * delay, enable colliders on every part except the centre one. GetRandomItem makes a weighted pick
 * over resources.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

public class WorldController : MonoBehaviour
{
    private static WorldController _instance;
    public static WorldController Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<WorldController>();
            }
            return _instance;
        }
    }

    [Header("References")]
    public GameObject water;
    [Header("References/parts")]
    public List<WorldPart> parts;
    [Header("References/prefabs")]
    public GameObject[] islands;

    [Serializable]
    public class Resource
    {
        public string name;
        public GameObject prefab;
        public float p;
    }

    public Resource[] resources;
    public Resource[] floatingResources;

    private float _resourcePSum;

    void Start()
    {
        parts = new List<WorldPart>();
        CreateWorldPart(-1, -1);
        CreateWorldPart(-1, 0);
        CreateWorldPart(-1, 1);
        CreateWorldPart(0, -1);
        CreateWorldPart(0, 0);
        CreateWorldPart(0, 1);
        CreateWorldPart(1, -1);
        CreateWorldPart(1, 0);
        CreateWorldPart(1, 1);
        // The flag is set to 1 here, so later sessions load saved parts instead of generating new
        // ones.
        if (PlayerPrefs.GetInt("initWorld",0) == 0)
        {
            PlayerPrefs.SetInt("initWorld",1);
            foreach (WorldPart part in parts)
            {
                part.Generate();
                part.Saving();
            }
        }
        else
        {
            foreach (WorldPart part in parts)
            {
                part.Loading();
            }
        }
        StartCoroutine(LateColliders());
        StartCoroutine(UpdateAstarPath());
    }

    private IEnumerator UpdateAstarPath()
    {
        while (true)
        {
            // Runs for as long as this object's coroutines run, rescanning so the graph follows
            // parts that were regenerated.
            yield return new WaitForSeconds(5.0f);
            AstarPath.active.Scan();
        }
    }

    private IEnumerator LateColliders()
    {
        yield return new WaitForSeconds(1.5f);
        foreach (var part in parts)
        {
            // Only the part at offset (0,0) has its collider disabled. PlayerMovedTo restarts this
            // coroutine because the centre part changes after each move.
            part.GetComponent<BoxCollider>().enabled = part.dx != 0 || part.dy != 0;
        }
    }

    private const float GRID_SIZE = 400.0f;

    private float resourcePSum
    {
        get
        {
            // The sum is cached and computed again only while it is zero.
            if ( _resourcePSum == 0.0f )
            {
                _resourcePSum = 0.0f;
                for (int i = 0; i < resources.Length; i++)
                {
                    _resourcePSum += resources[i].p;
                }
            }
            return _resourcePSum;
        }
    }

    public int GetRandomItem()
    {
        // Weighted pick: with weights 1 and 3 the sum is 4. A roll of 2.5 passes index 0 (running
        // total 1) and returns index 1 (running total 4). If no index is returned, 0 is the
        // fallback.
        var p = UnityEngine.Random.Range(0.0f, resourcePSum);

        var now = 0.0f;
        for (int i = 0; i < resources.Length; i++)
        {
            now += resources[i].p;
            if (now > p)
            {
                return i;
            }
        }
        return 0;
    }

    public void SaveParts()
    {
        foreach (var part in parts)
        {
            part.Saving();
        }
    }

    public void PlayerMovedTo(int dx, int dy)
    {
        print(dx + " " + dy);
        var wp = GameController.Instance.pltr.position;
        wp.y = 0;
        water.transform.position = wp;
        for (int i = 0; i < parts.Count; i++)
        {
            WorldPart part = parts[i];
            // dx and dy are offsets from the player's cell, so a move shifts every part the other
            // way.
            part.dx -= dx;
            part.dy -= dy;
            if ( Mathf.Abs(part.dx) >= 2 || Mathf.Abs(part.dy) >= 2 )
            {
                // For example, a move with dx=1 turns a part at dx=-1 into -2. It gets wx=1 and
                // jumps three cells to dx=1.
                int wx = Mathf.Abs(part.dx) >= 2 ? dx : 0;
                int wy = Mathf.Abs(part.dy) >= 2 ? dy : 0;
                part.Clean();
                // Adding 25 before flooring means a position slightly below a multiple of
                // GRID_SIZE still lands in that cell.
                part.transform.position = new Vector3(Mathf.Floor( (part.transform.position.x + 25.0f)/GRID_SIZE + wx*3)*GRID_SIZE, 0.0f, Mathf.Floor( (part.transform.position.z + 25.0f) / GRID_SIZE + wy*3)*GRID_SIZE);
                part.dx += wx * 3;
                part.dy += wy * 3;
                part.Generate();
            }
        }
        StartCoroutine(LateColliders());
    }

    private void CreateWorldPart(int dx, int dy)
    {
        var go = Instantiate(worldPart, transform);
        var wp = go.GetComponent<WorldPart>();
        var pltrPos = GameController.Instance.pltr.position;
        wp.dx = dx;
        wp.dy = dy;
        // Snaps to the cell that holds the player, then adds the offset: with player x=450, dx=-1
        // gives floor(1.125-1)*400 = 0.
        go.transform.position = new Vector3(Mathf.Floor(pltrPos.x / GRID_SIZE + dx) * GRID_SIZE, 0.0f, Mathf.Floor(pltrPos.z / GRID_SIZE + dy) * GRID_SIZE);
        parts.Add(wp);
    }

    /// <summary>
    /// Prefab that is instantiated once for each of the nine parts.
    /// </summary>
    public GameObject worldPart;
}
