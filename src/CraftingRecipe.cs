/*
 * Serializable recipe data: the result and its count, counted ingredients, items needed by type
 * only, a level requirement and a craft time.
 */
using System;

[Serializable]
public class CraftingRecipe
{
	public string name;
	public RecipeList recList;
	public ItemType result;
	public int resultCount = 1;
	public CraftingIngredient[] ingredients;	
	public ItemType[] needItems;
	public int LvlNeed;

	public float craftTime = 2;
}
