/// <summary>
/// Recipe values with None as the default zero, then Campfire and Workbench.
/// </summary>
public enum RecipeList
{
    None,
    Campfire,
    Workbench
}
