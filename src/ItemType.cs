/// <summary>
/// Every item of the game. Fists comes first: a Build slot left at its default is an empty one
/// (BuildSaver marks empty slots with Fists), and the hands hold fists until something is equipped.
/// None is what ItemsSetup.GetType gives for a name it does not know.
/// </summary>
public enum ItemType
{
    Fists,
    None,
    Knife,
    Axe,
    Hammer,
    Torch,
    FishingRod,
    Bow,
    Arrow,
    Pistol,
    DoublePistol,
    Bullet,
    Cannonball,
    Powder,
    Rum,
    Wood,
    Stone,
    Hat,
    Shirt,
    Chest,
    Wall
}
