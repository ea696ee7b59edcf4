using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The craft window (on GameController.craftwindow): lists the recipes of the player's recipe list
/// as IngredientItem rows, one per ingredient and one per needed item, and crafts a recipe whose
/// rows are all enough and whose LvlNeed the player has.
/// </summary>
public class CraftWindow : MonoBehaviour
{
    public CraftingRecipe[] recipes;
    public GameObject ingredientPrefab;
    public Transform container;
    public CooldownController cooldown;
    [Tooltip("ButtonCraft i crafts the i-th shown recipe; only as many as are shown stay on")]
    public GameObject[] craftButtons;

    [Header("Runtime")]
    public List<CraftingRecipe> shown = new List<CraftingRecipe>();
    List<List<IngredientItem>> rows = new List<List<IngredientItem>>();

    void OnEnable()
    {
        Show();
    }

    /// <summary>
    /// Builds the rows anew from the backpack as it is now.
    /// </summary>
    public void Show()
    {
        foreach (List<IngredientItem> list in rows)
        {
            foreach (IngredientItem row in list)
            {
                Destroy(row.gameObject);
            }
        }
        rows.Clear();
        shown.Clear();

        foreach (CraftingRecipe recipe in recipes)
        {
            if (recipe.recList != GameController.Instance.playerData.recList)
            {
                continue;
            }
            List<IngredientItem> list = new List<IngredientItem>();
            foreach (CraftingIngredient ingredient in recipe.ingredients)
            {
                IngredientItem row = Instantiate(ingredientPrefab, container).GetComponent<IngredientItem>();
                row.Set(ingredient);
                list.Add(row);
            }
            foreach (ItemType need in recipe.needItems)
            {
                IngredientItem row = Instantiate(ingredientPrefab, container).GetComponent<IngredientItem>();
                row.Set(need);
                list.Add(row);
            }
            shown.Add(recipe);
            rows.Add(list);
        }
        for (int i = 0; i < craftButtons.Length; i++)
        {
            craftButtons[i].SetActive(i < shown.Count);
        }
    }

    /// <summary>
    /// Crafts the index-th shown recipe: after its craftTime in real seconds the ingredients are
    /// spent and resultCount of the result looted. The time scale is left as the paused game has it.
    /// </summary>
    public void Craft(int index)
    {
        Show();
        CraftingRecipe recipe = shown[index];
        if (cooldown.isCooldown || GameController.Instance.playerData.level < recipe.LvlNeed || !rows[index].TrueForAll(r => r.isEnough))
        {
            print("Can't craft " + recipe.name);
            return;
        }
        cooldown.StartCooldown(() =>
        {
            foreach (CraftingIngredient ingredient in recipe.ingredients)
            {
                InventoryBackpack.Instance.RemoveItem(ingredient.type, ingredient.count);
            }
            GameController.Instance.LootTheItem(recipe.result, recipe.resultCount, false);
            print("Crafted " + recipe.name);
            Show();
        }, recipe.craftTime, false);
    }
}
