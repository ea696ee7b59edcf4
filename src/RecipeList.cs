public enum RecipeList
{
    None,
    Hands,
    Campfire,
    Workbench
}
