/*
 * Creates enemy ships at this point: Spawn builds a root from enemyShips and a hull from ships,
 * both chosen by size, configures the hull's Ship and returns the root. Spawn_debug spawns a
 * random size and aims it at the player's ship.
 */
using UnityEngine;

public class ShipSpawnPoint : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}

    public void Spawn_debug()
    {
        GameObject go = Spawn(Random.Range(0, 3));
        go.GetComponent<EnemyShip>().player = ShipsController.Instance.playerShip;
        go.GetComponent<EnemyShip>().UpdateTarget();
    }

    public GameObject Spawn(int level)
    {
        ShipSize size = (ShipSize)level;
        ShipType type = (ShipType)Random.Range(0, 3);
        // Level is used directly as the size; with a random type, size 1 and type 2 give index 5.
        int ship_level = (int)type + (int)size * 3;

        GameObject enemy_root = Instantiate(GameController.Instance.enemyShips[(int)size]);
        GameObject enemyship = Instantiate(GameController.Instance.ships[(int)size]);

        enemy_root.transform.position = transform.position;
        enemy_root.transform.rotation = Quaternion.Euler(new Vector3(0, Random.Range(0f, 360f), 0));

        enemyship.transform.SetParent(enemy_root.transform);
        enemyship.transform.localPosition = Vector3.zero;
        enemyship.transform.localRotation = Quaternion.Euler(Vector3.zero);

        Ship s = enemyship.GetComponent<Ship>();
        s.type = type;
        s.isPlayerShip = false;
        s.Init();
        s.meshRenderer.material = GameController.Instance.shipMaterials[ship_level];

        return enemy_root;
    }
}
