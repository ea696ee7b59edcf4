using System;
using UnityEngine;

/// <summary>
/// Base of the auto tiles: each update, in edit and play mode, the gates (one per side, open where
/// a tile of the same type stands next to it) are found again and the display follows them.
/// </summary>
[ExecuteInEditMode]
public abstract class AutoTile : MonoBehaviour
{
    protected bool[] gates;
    // The textures of each variation; a variation is named by its gates read from the turned side 0,
    // e.g. "1100" for a quad corner.
    public TileVariation[] variations;
    string shown;

    void Update()
    {
        GetNeighbours();
        UpdateDisplay();
    }

    /// <summary>
    /// Four sides: 0 at +z, 1 at +x, 2 at -z, 3 at -x.
    /// </summary>
    protected virtual void GetNeighbours()
    {
        if (gates == null)
        {
            gates = new bool[4];
        }
        for (int i = 0; i < gates.Length; i++)
        {
            gates[i] = false;
        }
        foreach (AutoTile tile in FindObjectsOfType<AutoTile>())
        {
            if (tile != this && tile.GetType() == GetType() && IsNeighbour(tile.transform.position))
            {
                OpenGate(tile.transform.position);
            }
        }
    }

    protected abstract void UpdateDisplay();

    /// <summary>
    /// True when the position lies one tile (the scale) away on the same level.
    /// </summary>
    protected bool IsNeighbour(Vector3 position)
    {
        Vector3 d = position - transform.position;
        float scale = transform.lossyScale.x;
        return Mathf.Abs(d.y) < scale * 0.1f && Mathf.Abs(Mathf.Sqrt(d.x * d.x + d.z * d.z) - scale) < scale * 0.1f;
    }

    /// <summary>
    /// Opens the gate of the side facing the position; side i faces i * 360 / gates degrees from +z
    /// toward +x.
    /// </summary>
    protected void OpenGate(Vector3 position)
    {
        Vector3 d = position - transform.position;
        float angle = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        int side = Mathf.RoundToInt(angle / (360f / gates.Length));
        gates[(side + gates.Length) % gates.Length] = true;
    }

    /// <summary>
    /// Reads the gates from each side in turn and keeps the highest reading: that is the variation,
    /// and the side it starts from is the rotation. Gates 0,1,1,0 give "1100" at rotation 1.
    /// </summary>
    protected void GetVariation(out string variation, out int rotation)
    {
        variation = string.Empty;
        rotation = 0;
        for (int r = 0; r < gates.Length; r++)
        {
            string reading = string.Empty;
            for (int i = 0; i < gates.Length; i++)
            {
                reading += gates[(i + r) % gates.Length] ? "1" : "0";
            }
            if (string.CompareOrdinal(reading, variation) > 0)
            {
                variation = reading;
                rotation = r;
            }
        }
    }

    /// <summary>
    /// Puts a texture of the variation, picked at random, on the renderer and turns the tile by
    /// rotation sides; only when the variation or rotation changed, so a pick is kept from frame to
    /// frame. A variation with no textures listed leaves the display as it is.
    /// </summary>
    protected void Show(string variation, int rotation)
    {
        TileVariation v = Array.Find(variations, t => t.gates == variation);
        if (v == null || shown == variation + rotation)
        {
            return;
        }
        shown = variation + rotation;
        GetComponent<MeshRenderer>().material.mainTexture = v.textures.PickElement();
        Vector3 e = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Euler(e.x, rotation * 360f / gates.Length, e.z);
    }
}

/// <summary>
/// One variation of an auto tile and the textures it picks from.
/// </summary>
[Serializable]
public class TileVariation
{
    public string gates;
    public Texture2D[] textures;
}
