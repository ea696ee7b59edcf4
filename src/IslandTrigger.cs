using UnityEngine;

/// <summary>
/// An island's mooring zone. When the boat the player steers comes in, the boat is moored here:
/// it knows the island and shows its way back aboard (enterTheShipTrigger). MoveToShip ends the
/// mooring once the player is back aboard.
/// </summary>
public class IslandTrigger : MonoBehaviour
{
    public VehicleBoat boat;

    void OnTriggerEnter(Collider col)
    {
        VehicleBoat b = col.GetComponentInParent<VehicleBoat>();
        if (b != null && b.inVehicle)
        {
            boat = b;
            boat.island = this;
            boat.enterTheShipTrigger.SetActive(true);
            print("Moored at " + name);
        }
    }

    public void MoveToShip()
    {
        print("Back on the ship from " + name);
        boat = null;
    }
}
