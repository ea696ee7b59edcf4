/*
 * Hexagonal auto tile that also runs in edit mode. GetNeighbours rebuilds six gate flags by
 * scanning every AutoTileSetHexagon in the scene, keeping those IsNeighbour accepts and opening a
 * gate toward each one's position. UpdateDisplay then asks GetVariation for a variation name and
 * rotation and passes both to Show.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class AutoTileSetHexagon : AutoTile
{
    public GameObject hexagon;

    protected override void UpdateDisplay()
    {
        string variation = string.Empty;
        int rotation = 0;
        GetVariation(out variation, out rotation);
        Show(variation, rotation);
    }

    protected override void GetNeighbours()
    {
        // Gates are allocated lazily with one flag per side. All six are cleared on each call so a
        // tile that moved away no longer leaves an open gate.
        if (gates == null)
        {
            gates = new bool[6];
        }

        for (int i = 0; i < 6; i++)
        {
            gates[i] = false;
        }

        float Xpos = transform.position.x;
        float Ypos = transform.position.y;
        float Zpos = transform.position.z;
        float scale = transform.lossyScale.x;
        List<GameObject> contacts = new List<GameObject>();
        // Six sides, side i facing i * 60 degrees from +z toward +x.
        foreach (AutoTileSetHexagon tile in FindObjectsOfType<AutoTileSetHexagon>())
        {
            // The tile itself is excluded; without this check it could open a gate toward its own
            // position.
            if (tile != this && IsNeighbour(tile.transform.position))
            {
                contacts.Add(tile.gameObject);
            }
        }
        foreach (GameObject contact in contacts)
        {
            OpenGate(contact.transform.position);
        }
    }

}
