using UnityEngine;

/// <summary>
/// On an enemy ship's boardingTrigger object: tells its EnemyShip which ship the trigger reached.
/// </summary>
public class BoardingTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        Ship ship = col.GetComponentInParent<Ship>();
        if (ship != null)
        {
            GetComponentInParent<EnemyShip>().Reach(ship);
        }
    }
}
