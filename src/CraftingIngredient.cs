/*
 * Serializable pair of an item type and how many of it a recipe needs.
 */
using System;

[Serializable]
public class CraftingIngredient {
	public ItemType type;
	public  int count;
}
