/*
 * Lowers the hull by deepValue times the fraction of health lost: half of 100 health with
 * deepValue 2 drops it 1 unit, and -300 sinks it 4 * deepValue.
 */
using UnityEngine;

[RequireComponent(typeof(VehicleBoat))]
public class ShipWaterLevel : MonoBehaviour
{
    Ship vb;
    public Vector3 defaultPosition;
    public float deepValue;

    public Transform ship;
    // Use this for initialization
    void Start()
    {
        vb = GetComponent<Ship>();
        defaultPosition = ship.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (vb)
        { 
            ship.localPosition = defaultPosition + Vector3.down * (1 - vb.healthCurrent / vb.healthMax) * deepValue;
        }
    }
}
