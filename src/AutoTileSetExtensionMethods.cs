/*
 * Returns a random element. The int form of Random.Range excludes its upper bound, so any index
 * from 0 to Length-1 can come back.
 */
using UnityEngine;
public static class AutoTileSetExtensionMethods
{
    public static Texture2D PickElement(this Texture2D[] textureArray)
    {
        return textureArray[Random.Range(0, textureArray.Length)];
    }
}
