using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's hub: references to the player and the HUD, the per-ship-level tables, and the calls
/// that items, weapons, ships and UI buttons go through.
/// </summary>
public class GameController : MonoBehaviour
{
    public enum GameState
    {
        Game,
        Pause,
        Dead
    }

    private static GameController _instance;
    public static GameController Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<GameController>();
            return _instance;
        }
    }

    [Header("Player")]
    public Transform pltr;
    public Transform wttr;
    public PlayerData playerData;
    public PlayerController playerController;
    public WeaponController weaponController;
    public float buildDistance = 4f;

    [Header("UI")]
    public HealthBarResources healthBarForResources;
    public GameObject ScreenGameGUI;
    public GameObject playingPanel;
    public GameObject inventoryPanel;
    public GameObject craftwindow;
    public GameObject inventorywindow;
    public GameObject ButtonAttack;
    public GameObject MarketButton;
    public GameObject exitVehicleButton;
    public GameObject jumpButton;
    public GameObject boardingButton;
    public GameObject boardingObject;
    public Text boardingPlayerAllyText;
    public Text boardingEnemiesText;
    public Text rewardText;

    [Header("Ship levels (index type + size * 3)")]
    public int[] levelValue;
    public int[] crewSize;
    public int[] rumValue;
    public int[] arsenalValue;
    public int[] powderValue;
    public int[] cannonballValue;
    public float[] shipHealth;
    public Material[] shipMaterials;

    [Header("Prefabs")]
    public GameObject[] royalBots;
    public GameObject[] pirateBots;
    public GameObject[] deadBots;
    public GameObject[] enemyShips;
    public GameObject[] ships;

    /// <summary>
    /// Depth-first search of root and its children by name; null when none has it.
    /// </summary>
    public static Transform FindTransform(Transform root, string name)
    {
        if (root.name == name)
            return root;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform found = FindTransform(root.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    public void ConsumeItem(ItemType type)
    {
        InventoryBackpack.Instance.RemoveItem(type, 1);
        weaponController.currentWeapon.UpdateInterface();
    }

    /// <summary>
    /// Puts count items into the backpack and, unless silent, writes a journal line.
    /// </summary>
    public void LootTheItem(ItemType type, int count, bool silent)
    {
        if (count <= 0)
            return;
        InventoryBackpack.Instance.AddItem(type, count);
        if (!silent)
            LootJournal.Instance.AddText("+" + count + " " + type.ToString(), ItemsSetup.Instance.GetItemSprite(type));
    }

    /// <summary>
    /// Only what the backpack holds is equipped, fists aside. A cloth is worn in its slot and its stats are added (ClothController.Hit takes them back
    /// when it breaks); an occupied slot keeps its piece and adds nothing. Anything else is taken
    /// in hand as a weapon.
    /// </summary>
    public void Equip(ItemType type)
    {
        if (type != ItemType.Fists && !InventoryBackpack.Instance.HaveItem(type))
            return;
        ClothesStats cloth = ItemsSetup.Instance.GetStats(type) as ClothesStats;
        if (cloth != null)
        {
            ClothController clothController = playerData.clothController;
            bool free = !clothController.weared.ContainsKey(cloth.slot);
            clothController.WearCloth(cloth);
            if (free)
                playerData.ChangeMaxStats(cloth.AddHealth, cloth.AddEnergy, cloth.AddWarm, cloth.WarmCoaf, 0, cloth.BagSlotAdd);
        }
        else
        {
            weaponController.ChangeWeaponTo(type);
        }
    }

    public void SetPause(bool pause)
    {
        Time.timeScale = pause ? 0f : 1f;
        if (playerData.gameState != GameState.Dead)
            playerData.gameState = pause ? GameState.Pause : GameState.Game;
    }

    public void SetBoarding(bool show)
    {
        boardingButton.SetActive(show);
    }

    public void ShowReward(int money)
    {
        playerData.scores += money;
        rewardText.text = "+" + money.ToString();
        print("reward " + money);
    }

    public void ShowJumpButton(bool show)
    {
        jumpButton.SetActive(show);
    }

    /// <summary>
    /// The boarding button's action: the player's ship boards the nearest enemy ship.
    /// </summary>
    public void BoardNearestShip()
    {
        Ship playerShip = ShipsController.Instance.playerShip;
        Ship nearest = null;
        float min = float.MaxValue;
        foreach (GameObject go in ShipsController.Instance.ships)
        {
            Ship s = go.GetComponentInChildren<Ship>();
            float dist = (s.transform.position - playerShip.transform.position).sqrMagnitude;
            if (dist < min)
            {
                min = dist;
                nearest = s;
            }
        }
        if (nearest != null)
            nearest.BoardingShip(playerShip);
    }

    /// <summary>
    /// Places a building item from the backpack buildDistance ahead of the player, facing the way
    /// the player faces, and records it with BuildSaver.
    /// </summary>
    public void PlaceBuilding(ItemType type)
    {
        if (!InventoryBackpack.Instance.HaveItem(type))
            return;
        Vector3 position = pltr.position + pltr.forward * buildDistance;
        GameObject go = Instantiate(ItemsSetup.Instance.GetPrefab(type.ToString()), position, Quaternion.Euler(0, pltr.rotation.eulerAngles.y, 0));
        ConsumeItem(type);
        BuildSaver.Instance.AddBuild(type, go.transform);
    }

    public IEnumerator offsave()
    {
        yield return null;
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves the world's tiles and the buildings. PlayerPrefs are written at once as well, since
    /// no frame follows to run offsave when the game is quitting or sent to the background.
    /// </summary>
    void SaveGame()
    {
        if (WorldController.Instance != null)
            WorldController.Instance.SaveParts();
        if (BuildSaver.Instance != null)
            BuildSaver.Instance.SaveAllBuilds();
        PlayerPrefs.Save();
    }

    void OnApplicationQuit()
    {
        SaveGame();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
            SaveGame();
    }
}
