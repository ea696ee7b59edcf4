using UnityEngine;

/// <summary>
/// Fired by the Torch: spends a cannonball and powder from the backpack and hits the first ship on
/// its forward line within distance, but never the ship that carries it.
/// </summary>
public class Cannon : MonoBehaviour
{
    public float damage = 10;
    public float distance = 200;

    public void Shoot()
    {
        if (InventoryBackpack.Instance.HaveItem(ItemType.Cannonball) && InventoryBackpack.Instance.HaveItem(ItemType.Powder))
        {
            GameController.Instance.ConsumeItem(ItemType.Cannonball);
            GameController.Instance.ConsumeItem(ItemType.Powder);

            RaycastHit hit;
            if (Physics.Raycast(transform.position, transform.forward, out hit, distance))
            {
                Ship ship = hit.collider.GetComponentInParent<Ship>();
                if (ship != null && ship != GetComponentInParent<Ship>())
                {
                    print("Cannon hit " + ship.name);
                    ship.Hit(damage);
                }
            }
        }
    }
}
