/*
 * Runs one ship: its health, storages, crew bots and the boarding fight between two ships. Init
 * sizes everything from GameController tables indexed by the ship level, type + size * 3, and
 * spawns the crew with this ship as each bot's informer. Hit takes damage until health reaches
 * zero, after which Update keeps draining health until the ship is destroyed. BoardingShip runs on
 * the boarded ship and spawns the attacker's assault team there; BotIsDead calls BoardingEnd once
 * one side is wiped out, which pays a reward and sinks the losing ship.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//is an interface
public interface BotInformer
{
    /// <summary>
    /// Implemented by Island and Ship to count deaths of the bots they track.
    /// </summary>
    void BotIsDead(BotController bot);
}


public class Ship : MonoBehaviour, BotInformer
{
    /// <summary>
    /// Backing field; writing it directly skips the mast and health bar updates that healthCurrent
    /// performs.
    /// </summary>
    public float _healthCurrent;
    public ShipType type;
    public ShipSize size;
    [Header("Prefabs")]
    public bool _isPlayerShip = false;

    [Header("References")]
    public MeshRenderer meshRenderer;
    public Transform[] spawnPoints;
    public Ram ram;
    public StatBar healthBar;
    public StatBar enemyHealthBar;
    public TreeController mast;
    public Storage rum;
    public Storage cannonballs;
    public Storage powder;
    public Storage arsenal;

    public GameObject[] enemyCannons;

    [Header("Points")]
    public Transform left;
    public Transform right;

    [Header("Stats")]
    public float healthMax = 100;

    [Header("Runtime")]
    public List<BotController> crew;
    /// <summary>
    /// Attacker bots spawned on this ship during a boarding; since this ship spawns them, their
    /// deaths are reported here, not to the attacker.
    /// </summary>
    public List<BotController> assaultTeam;
    [HideInInspector]
    public int boardingShipLevel;
    [HideInInspector]
    public List<BotController> deads;

    public bool inAttack = false;
    public bool isBoarding = false;
    public bool isDead = false;
    
    /// <summary>
    /// Attacker of the current boarding; null until BoardingShip runs, which BotIsDead relies on.
    /// </summary>
    Ship boardingFrom;

    [Header("sound")]
    public AudioClip[] clips;
    public float minTime = 5;
    public float maxTime = 10;

    public float healthCurrent
    {
        get
        {
            return _healthCurrent;
        }
        // Every write, including the death drain in Update, is mirrored to the mast and both
        // health bars.
        set
        {
            _healthCurrent = value;

            this.mast.treeHealth = _healthCurrent;
            this.healthBar.SetCurrent(_healthCurrent);
            this.enemyHealthBar.SetCurrent(_healthCurrent);
        }
    }

    public bool isPlayerShip
    {
        get
        {
            return _isPlayerShip;
        }
        // Setting false strips player-only parts: the enter button, every Cannon child, the four
        // storages, and moves the current crew to the Arrow layer. Enemy cannons are then shown
        // only on non-player ships.
        set
        {
            _isPlayerShip = value;
            if (!_isPlayerShip)
            {
                VehicleBoat v = GetComponent<VehicleBoat>();
                v.enterButton.SetActive(false);

                Cannon[] cannons = GetComponentsInChildren<Cannon>();
                for (int i = 0; i < cannons.Length; i++)
                    cannons[i].gameObject.SetActive(false);

                rum.gameObject.SetActive(false);
                cannonballs.gameObject.SetActive(false);
                powder.gameObject.SetActive(false);
                arsenal.gameObject.SetActive(false);

                for (int i = 0; i < crew.Count; i++)
                    crew[i].gameObject.layer = LayerMask.NameToLayer("Arrow");
            }
            SetEnemyCannonsActive(!_isPlayerShip);
        }
    }

    public void Hit_debug(float value)
    {
        Hit(value);
    }

    /// <summary>
    /// Returns true once the ship is dead; later hits are ignored. A hit that brings health to 0 or
    /// below sinks the ship.
    /// </summary>
    public bool Hit(float value)
    {
        if (this.isDead) return this.isDead; //t.n. is dead
        this.healthCurrent -= value;
        // The first hit to reach zero clamps health to 0 and runs the death handling once; isDead
        // is set only after it.
        if (this.healthCurrent <= 0)
        {
            this.healthCurrent = 0;

            healthBar.gameObject.SetActive(false);
            enemyHealthBar.gameObject.SetActive(false);

            if (this.isPlayerShip)
            {
                GameController.Instance.SetBoarding(false);
            }
            else
            {

                // A ship sunk at the end of a boarding has isBoarding set, which skips this kill
                // reward because BoardingEnd pays its own.
                if (!this.isBoarding)
                {
                    // Type 1 with size 2 gives 1 + 6 = 7; a levelValue of 3 there pays 25 * 3 =
                    // 75.
                    int ship_level = (int)type + (int)size * 3;
                    GameController.Instance.ShowReward((25 * GameController.Instance.levelValue[ship_level]));
                    ShipsController.Instance.FillStorages(ShipsController.Instance.playerShip);
                }

                // The ship is removed by its EnemyShip root object, not by this hull.
                ShipsController.Instance.RemoveShip(GetComponentInParent<EnemyShip>().gameObject);
            }
            this.isDead = true;
        }
        return this.isDead;
    }

    void Update()
    {
        if (this.isDead)
        {
            // Health falls by 25 per second through the setter, so from 0 it passes -300 after
            // about 12 seconds.
            this.healthCurrent -= Time.deltaTime * 25; //t.n. faster kill
            if(this.healthCurrent < -300)
            {
                if (this.isPlayerShip)
                    GameController.Instance.playerData.ChangeHealth(-1000, true);

                // Destroy takes effect at the end of the frame, so transform.parent is still
                // readable below and the root goes with the hull.
                Destroy(gameObject);
                if (transform.parent)
                {
                    Destroy(transform.parent.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Runs on the ship being boarded, with from as the attacker. The attacker's crew is destroyed
    /// and replaced by an assault team spawned here, so every fighting bot reports to this ship.
    /// </summary>
    public void BoardingShip(Ship from)
    {
        GameController.Instance.SetBoarding(false);
        GameController.Instance.MarketButton.SetActive(false);
        boardingFrom = from;

        EnemyShip es = GetComponentInParent<EnemyShip>();
        // An EnemyShip parent means the player is boarding an enemy, so its AI and trigger stop;
        // otherwise the player's ship is boarded, the attacker's trigger is hidden and this boat's
        // Exit is called.
        if (es)
        {
            es.enabled = false;
            es.boardingTrigger.SetActive(false);
        }
        else
        {
            from.GetComponentInParent<EnemyShip>().boardingTrigger.SetActive(false);
            this.GetComponent<VehicleBoat>().Exit();
        }

        foreach (GameObject go in enemyCannons)
            go.SetActive(false);

        if (this.GetComponentInParent<AIPath>())
        {
            this.GetComponentInParent<AIPath>().enabled = false;
        }
        
        foreach (BotController bc in from.crew)
        {
            Destroy(bc.gameObject);
        }
        from.crew = new List<BotController>();

        this.isBoarding = true;
        this.boardingShipLevel = (int)from.type + (int)from.size * 3;
        bool isFriend = false;
        if (from.isPlayerShip)
        {
            isFriend = true;
            Transform playertr = GameController.Instance.pltr;
            // A player attacker is moved onto a random spawn point of the boarded ship.
            playertr.position = this.spawnPoints[Random.Range(0, this.spawnPoints.Length)].position;
        }

        this.deads = new List<BotController>();
        // Team size comes from crewSize at the attacker's level; isFriendly is set after SpawnBot,
        // overriding the flag SpawnBot gives on the player's ship.
        for (int i = 0; i < GameController.Instance.crewSize[this.boardingShipLevel]; i++)
        {
            assaultTeam.Add(this.SpawnBot(from.type));
            assaultTeam[assaultTeam.Count - 1].isFriendly = isFriend;
        }

        Transform playert = GameController.Instance.pltr;
        // Icons are tinted by side relative to the player: red for the player's enemies and green
        // for the player's allies.
        Color enemyColor = new Color(0.8392157f, 0.1607843f, 0.1607843f);
        Color allyColor = new Color(0.4862745f, 1f, 0.4862745f);
        foreach (BotController bc in this.crew)
        {
            // When the player attacks, this ship's crew are the enemies; when the player defends,
            // they are allies.
            bc.icon.color = isFriend ? enemyColor : allyColor;
            bc.canvas.SetActive(true);
            bc.canvas.GetComponent<AutoRotate>().target = playert;
        }
        foreach (BotController bc in this.assaultTeam)
        {
            bc.icon.color = isFriend ? allyColor : enemyColor;
            bc.canvas.SetActive(true);
            bc.canvas.GetComponent<AutoRotate>().target = playert;
        }

        GameController pcc = GameController.Instance;
        GameController.Instance.boardingObject.SetActive(true);
        // The ally text always counts the player's side: the assault team when the player attacks,
        // else the defending crew.
        if (from.isPlayerShip)
        {
            pcc.boardingPlayerAllyText.text = this.assaultTeam.Count.ToString();
            pcc.boardingEnemiesText.text = this.crew.Count.ToString();
        }
        else
        {
            pcc.boardingEnemiesText.text = this.assaultTeam.Count.ToString();
            pcc.boardingPlayerAllyText.text = this.crew.Count.ToString();
        }
    }

    /// <summary>
    /// Reached from BotIsDead when an enemy ship's crew is wiped out, so the player won the attack,
    /// or when the player ship's assault team is, so the player held off boarders.
    /// </summary>
    public void BoardingEnd()
    {
        GameController.Instance.SetBoarding(true);
        GameController.Instance.MarketButton.SetActive(true);
        ShipsController.Instance.FillStorages(ShipsController.Instance.playerShip);

        GameController pc = GameController.Instance;
        pc.boardingObject.SetActive(false);

        int ship_level = (int)type + (int)size * 3;

        if(!isPlayerShip)
        {
            //t.n. move player from enemy ship
            GameController.Instance.pltr.position = ShipsController.Instance.playerShip.GetComponent<Vehicle>().outVehiclePosition.position;
        }


        // Dead bots were kept rather than destroyed on death and are cleared here.
        foreach (BotController bc in this.deads)
        {
            Destroy(bc.gameObject);
        }
        foreach (BotController bc in this.crew)
        {
            bc.canvas.SetActive(false);
            bc.HealthCurrent = bc.HealthMax; //t.n. full health to crew after boarding
        }

        // Defence won: the crew is topped up to this level's crewSize and the attacker is sunk;
        // marking it boarding first stops Hit paying a second reward. A levelValue of 2 at the
        // attacker's level pays 75 + 50 = 125.
        if (isPlayerShip)
        {
            GameController.Instance.ShowReward(75 + (25 * GameController.Instance.levelValue[this.boardingShipLevel]));
            for (int i = this.crew.Count; i < GameController.Instance.crewSize[ship_level]; i++)
            {
                this.crew.Add(this.SpawnBot(type));
            }

            boardingFrom.isBoarding = true;
            boardingFrom.Hit(10000);
        }
        else
        {
            GameController.Instance.ShowReward(75 + (25 * GameController.Instance.levelValue[ship_level]));
            // Here this crew is empty and BoardingShip emptied the player's crew, so the loop adds
            // crewSize at the attacker's level to the player's ship, for example 4 bots for a size
            // of 4.
            for (int i = this.crew.Count; i < GameController.Instance.crewSize[this.boardingShipLevel]; i++)
            {
                boardingFrom.crew.Add(boardingFrom.SpawnBot(boardingFrom.type));
            }

            foreach (BotController bc in this.crew)
            {
                Destroy(bc.gameObject);
            }

            foreach (BotController bc in this.assaultTeam)
            {
                Destroy(bc.gameObject);
            }

            // isBoarding is still true, so Hit skips its kill reward; it is cleared only
            // afterwards.
            Hit(10000);
        }
        this.isBoarding = false;

        print("Boarding is over!!");
    }

    public void DestroyShip()
    {

    }

    /// <summary>
    /// A wiped crew ends a boarding only on an enemy ship, and a wiped assault team only on the
    /// player's ship.
    /// </summary>
    void BotInformer.BotIsDead(BotController bot)
    {
        print(name + " + " + bot.name);
        this.deads.Add(bot);
        if (this.crew.Contains(bot))
        {
            this.crew.Remove(bot);

            if (crew.Count == 0 && isBoarding && !isPlayerShip)
                BoardingEnd();
        }
        else if (this.assaultTeam.Contains(bot))
        {
            this.assaultTeam.Remove(bot);
            
            if (assaultTeam.Count == 0 && isBoarding && isPlayerShip)
                BoardingEnd();
        }

        GameController pc = GameController.Instance;
        // The texts are only updated once a boarding has set boardingFrom.
        if (boardingFrom == null)
            return;
        if (boardingFrom.isPlayerShip)
        {
            pc.boardingPlayerAllyText.text = this.assaultTeam.Count.ToString();
            pc.boardingEnemiesText.text = this.crew.Count.ToString();
        }
        else
        {
            pc.boardingEnemiesText.text = this.assaultTeam.Count.ToString();
            pc.boardingPlayerAllyText.text = this.crew.Count.ToString();
        }
    }

    /// <summary>
    /// Type and size must be set before this; each call spawns a new crew and starts another
    /// PlaySound loop.
    /// </summary>
    public void Init()
    {
        int ship_level = (int)type + (int)size * 3;
        SetEnemyCannonsActive(false);
        this.rum.size = GameController.Instance.rumValue[ship_level];
        this.arsenal.size = GameController.Instance.arsenalValue[ship_level];
        this.powder.size = GameController.Instance.powderValue[ship_level];
        this.cannonballs.size = GameController.Instance.cannonballValue[ship_level];

        this.healthMax = GameController.Instance.shipHealth[ship_level];
        this.mast.treeHealthMax = this.healthMax;

        this.healthBar.SetMax((int)healthMax);
        this.healthBar.SetMin(0);
        this.enemyHealthBar.SetMax((int)healthMax);
        this.enemyHealthBar.SetMin(0);
        this.healthCurrent = healthMax;

        AutoRotate[] rotators = this.GetComponentsInChildren<AutoRotate>();
        foreach (AutoRotate ar in rotators)
            ar.target = GameController.Instance.pltr;

        // Self-assignment reruns the setter so the inspector value's side effects apply,
        // re-enabling enemy cannons that the call above turned off.
        isPlayerShip = isPlayerShip;

        this.crew = new List<BotController>();

        this.meshRenderer.material = GameController.Instance.shipMaterials[ship_level];

        for (int i = 0; i < GameController.Instance.crewSize[ship_level]; i++)
        {
            this.crew.Add(this.SpawnBot(type));
        }

        StartCoroutine(PlaySound());
    }

    public void SetEnemyCannonsActive(bool value)
    {
        foreach (GameObject go in enemyCannons)
            go.SetActive(value);
    }

    /// <summary>
    /// A random prefab for the type goes to a random spawn point; informer routes the bot's death
    /// to this ship's BotIsDead.
    /// </summary>
    public BotController SpawnBot(ShipType st)
    {
        GameObject[] botlist = GetList(st);
        
        GameObject go = Instantiate(botlist[Random.Range(0, botlist.Length)]);
        go.transform.SetParent(spawnPoints[Random.Range(0, spawnPoints.Length)]);
        go.transform.localPosition = Vector3.zero;
        BotController b = go.GetComponent<BotController>();
        if (isPlayerShip)
        {
            b.isFriendly = true;
        }
        b.informer = this;

        return b;
    }

    GameObject[] GetList(ShipType st)
    {
        switch (st)
        {
            case ShipType.Royal:
                return GameController.Instance.royalBots;
            case ShipType.Pirate:
                return GameController.Instance.pirateBots;
            case ShipType.Dead:
                return GameController.Instance.deadBots;
        }

        // Any other type falls back to the royal list.
        return GameController.Instance.royalBots;
    }

    IEnumerator PlaySound()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));

            // The wait runs on enemy ships too, so a ship that becomes the player's starts playing
            // within one interval.
            if (!isPlayerShip)
                continue;

            AudioSource aus = GetComponent<AudioSource>();
            aus.clip = clips[Random.Range(0, clips.Length)];
            aus.Play();
        }
    }
}
