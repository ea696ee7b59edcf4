/*
 * Spawns and tracks the player's ship and the enemy ships around it. The saved ship choice is one
 * index that packs a type and a size as type + size*3. FillStorages uses that same index to read
 * capacities from the GameController tables. Update runs a timer, and each time it elapses Spawn
 * may place an enemy at a spawn point inside a distance ring around the player ship while fewer
 * than maxShips are tracked. RemoveShip frees a slot for later spawns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class ShipsController : MonoBehaviour
{
    private static ShipsController _instance;
    public static ShipsController Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<ShipsController>();
            }
            return _instance;
        }
    }

    public float time = 10.0f;
    public float timer = 0.0f;


    public int maxShips = 2;

    public Ship playerShip;
    public Transform shipStartPosition;

    public List<GameObject> ships;

    void Start()
    {
        ships = new List<GameObject>();
        if (!playerShip)
        {
            int selected_index = PlayerPrefs.GetInt("selected_Ships", 0);
            int type_index = selected_index % 3;
            // Decodes the saved index: for example, 7 gives type 7 % 3 = 1 and size 7 / 3 = 2.
            int size_index = Mathf.FloorToInt(selected_index / 3);
            SpawnPlayerShip((ShipSize)size_index, (ShipType)type_index);
        }
    }

    public void FillStorages(Ship ship)
    {
        // Same packing as in Start, so type 1 and size 2 read entry 7 of each capacity table.
        int index = (int)ship.type + (int)ship.size*3;

        ship.rum.size = GameController.Instance.rumValue[index];
        ship.arsenal.size = GameController.Instance.arsenalValue[index];
        ship.powder.size = GameController.Instance.powderValue[index];
        ship.cannonballs.size = GameController.Instance.cannonballValue[index];
    }

    public void SpawnPlayerShip(ShipSize size, ShipType type)
    {
        int index = (int) type + (int) size*3;

        // The prefab is picked by size alone; the type is only written onto the Ship component
        // further down.
        var go = Instantiate(GameController.Instance.ships[(int) size]);
        go.tag = "BigObjects";
        go.GetComponent<Ship>().isPlayerShip = true;
        // When a ship already exists, the new one takes over its position and rotation and the old
        // object is destroyed.
        if (playerShip)
        {
            go.transform.position = playerShip.transform.position;
            go.transform.rotation = playerShip.transform.rotation;
            Destroy(playerShip.gameObject);
        }
        else
        {
            go.transform.position = shipStartPosition.position;
            go.transform.rotation = shipStartPosition.rotation;
        }

        // Places pltr at the boat's outVehiclePosition marker.
        GameController.Instance.pltr.position = go.GetComponent<VehicleBoat>().outVehiclePosition.position;
        GameController.Instance.pltr.rotation = go.GetComponent<VehicleBoat>().outVehiclePosition.rotation;

        playerShip = go.GetComponent<Ship>();
        playerShip.meshRenderer.tag = "BigObjects";
        playerShip.type = type;
        playerShip.size = size;

        // Init runs after type and size are assigned.
        playerShip.Init();
    }

    public void SpawnShip()
    {
    }

    public void Spawn()
    {
        var points = FindObjectsOfType <ShipSpawnPoint>();
        if (points.Length == 0)
            return;
        var dist = float.MaxValue;
        var pos = playerShip.transform.position;
        var candidates = new List<ShipSpawnPoint>();
        for (int i = 0; i < points.Length; i++)
        {
            // Squared distances avoid a square root; the bounds 8.0e4 and 1.2e5 keep points
            // roughly 283 to 346 units from the player ship.
            dist = (points[i].transform.position - pos).sqrMagnitude;
            if (dist < 1.2e5f && dist > 8.0e4f)
            {
                candidates.Add(points[i]);
            }
        }
        if (candidates.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so Spawn receives 0, 1 or 2.
            var go = candidates[UnityEngine.Random.Range(0, candidates.Count)].Spawn(UnityEngine.Random.Range(0, 3));
            go.GetComponent<EnemyShip>().player = playerShip;
            go.GetComponent<EnemyShip>().UpdateTarget();
            ships.Add(go);
        }
    }

    public void RemoveShip_debug()
    {
        if(ships.Count>0)
            RemoveShip(ships[0]);
    }

    public void RemoveShip(GameObject ship)
    {
        // Only takes the object out of the tracked list; it does not destroy it.
        if (ships.Contains(ship))
        {
            ships.Remove(ship);
        }
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > time)
        {
            timer = 0;
            int roll = UnityEngine.Random.Range(0, 100);
            if (roll < 100 && ships.Count < maxShips)
            {
                Spawn();
            }
        }
    }
}
