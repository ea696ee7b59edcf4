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

    // A ship that waits inside the trigger (while another boarding is under way) is tried again.
    void OnTriggerStay(Collider col)
    {
        OnTriggerEnter(col);
    }
}
