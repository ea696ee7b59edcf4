/*
 * Keeps a list of "Animal" and "Tree" objects currently inside this weapon trigger. Enter adds and
 * exit removes. RepairHammer and Torch scan the list for targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponTrigger : MonoBehaviour
{
    public List<GameObject> objects;
    WeaponController weaponController;

    private void Start()
    {
        weaponController = GameController.Instance.weaponController;
        // The list is created in Start, replacing any serialized contents.
        objects = new List<GameObject>();
    }

    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Animal" || col.tag == "Tree")
            AddItem(col.gameObject);
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Animal" || col.tag == "Tree")
            RemoveItem(col.gameObject);
    }

    public void AddItem(GameObject go)
    {
        // The Contains check keeps each object listed once even if several of its colliders enter.
        if (!objects.Contains(go))
            objects.Add(go);
    }

    public void RemoveItem(GameObject go)
    {
        // Removal happens on the first exit, even if another collider of the same object is still
        // inside.
        if (objects.Contains(go))
            objects.Remove(go);
    }
}
