/*
 * Square auto tile, also run in edit mode, that shows whatever variation and rotation GetVariation
 * picks.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class AutoTileSetQuad : AutoTile
{
    protected override void UpdateDisplay()
    {
        string variation;
        int rotation;
        GetVariation(out variation, out rotation);
        Show(variation, rotation);
    }
}
