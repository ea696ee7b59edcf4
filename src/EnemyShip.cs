using UnityEngine;
using Pathfinding;

/// <summary>
/// Root of an enemy ship: its AIPath steers toward the player's ship, and its boardingTrigger
/// (with a BoardingTrigger on it) boards that ship when it reaches it.
/// </summary>
public class EnemyShip : MonoBehaviour
{
    public Ship player;
    public GameObject boardingTrigger;

    public void UpdateTarget()
    {
        GetComponent<AIPath>().target = player.transform;
    }

    /// <summary>
    /// Called by the boardingTrigger with the ship it reached: the player's ship is boarded by
    /// this enemy's ship, once, as BoardingShip turns the trigger off, and not while a boarding is
    /// under way (its texts are shown).
    /// </summary>
    public void Reach(Ship ship)
    {
        if (ship == player && boardingTrigger.activeSelf && !GameController.Instance.boardingObject.activeSelf)
        {
            print(name + " boards " + ship.name);
            player.BoardingShip(GetComponentInChildren<Ship>());
        }
    }
}
