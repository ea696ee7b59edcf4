using UnityEngine;

/// <summary>
/// Held by the Bow until Shoot; then it flies forward at speed and the first animal on its path
/// takes its damage. It sticks where it hits and is gone after lifeTime seconds.
/// </summary>
public class Arrow : MonoBehaviour
{
    public float damage = 10;
    public float speed = 40;
    public float lifeTime = 10;
    public bool flying;

    public void Shoot()
    {
        transform.SetParent(null);
        flying = true;
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        if (flying)
        {
            float step = speed * Time.deltaTime;
            // Friendly bots are on the Arrow layer, so arrows pass through them, as through the
            // borders.
            int mask = ~((1 << LayerMask.NameToLayer("Arrow")) | (1 << LayerMask.NameToLayer("WorldBorder")) | (1 << LayerMask.NameToLayer("Ignore Raycast")) | (1 << LayerMask.NameToLayer("IslandBotShipBorder")) | (1 << LayerMask.NameToLayer("BotBorder")));
            RaycastHit hit;
            if (Physics.Raycast(transform.position, transform.forward, out hit, step, mask))
            {
                flying = false;
                transform.position = hit.point;
                transform.SetParent(hit.transform);
                if (hit.collider.tag == "Animal")
                {
                    print("Arrow hit " + hit.collider.name);
                    hit.collider.GetComponentInParent<BotController>().GetHit(damage);
                }
            }
            else
            {
                transform.position += transform.forward * step;
            }
        }
    }
}
