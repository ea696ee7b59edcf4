using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerController : MonoBehaviour
{
    public FirstPersonController fps;
    public PlayerData playerData;
    [Tooltip("How near a crafting object must be to count for a recipe")]
    public float craftDistance = 5f;

    void Awake()
    {
        if (fps == null)
            fps = GetComponent<FirstPersonController>();
        if (playerData == null)
            playerData = GetComponent<PlayerData>();
    }

    /// <summary>
    /// Index, among the scene's crafting objects, of one of this type within craftDistance; -1 if
    /// there is none.
    /// </summary>
    public int GetCraftingObject(ItemType type)
    {
        CraftingObject[] objects = FindObjectsOfType<CraftingObject>();
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i].currentType == type && Vector3.Distance(objects[i].transform.position, transform.position) <= craftDistance)
                return i;
        }
        return -1;
    }
}
