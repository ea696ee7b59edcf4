/*
 * Models a harvestable object with health. When health reaches zero it awards skill progress,
 * loot, score and experience, then either moves away and destroys itself or refills its health.
 * Start rolls the loot counts once through RandomizeLoot, so later payouts give the fixed rolled
 * amounts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreeController : MonoBehaviour
{
    [Header("Stats")]
    public float treeHealth;
    public float treeHealthMax = 5;
    public int experience;
    public float ArmorClassW = 1;
    public float ArmorClassS = 1;
    public int money = 1;
    public bool isNonDestroyed;
    public AudioSource chopSound;

    [Header("Skills")]
    public Skills skill = Skills.Lumbering;
    public bool skillModified;
    public bool addSkill = true;

    [Header("Loot")]
    public List<Loot> loot;

    void Start()
    {
        treeHealth = treeHealthMax;
        gameObject.tag = "Tree";
        RandomizeAll();
    }

    public virtual void ChangeHealth(float amount)
    {
        treeHealth += amount;
        // Clamping at -1 keeps large hits from driving health far below zero; any value at or
        // below 0 triggers destruction, and the health bar is still updated afterwards.
        treeHealth = Mathf.Clamp(treeHealth, -1, treeHealthMax);

        if (treeHealth <= 0)
        {
            DestroyTree();
        }

        GameController.Instance.healthBarForResources.SetValue(treeHealth / treeHealthMax, Color.red, false);
        if (chopSound != null)
        {
            chopSound.Play();
        }
    }

    void DestroyTree()
    {
        if (addSkill)
        {
            SkillController.Instance.AddStep(skill, 1);
        }
        TakeLoot();
        GameController.Instance.playerData.scores += money;
        GameController.Instance.playerData.PlayerXPAdd(experience);
        if (!isNonDestroyed)
        {
            // The object is moved aside and cleared from BuildSaver at once, and the GameObject is
            // destroyed 0.05 seconds later.
            transform.position = new Vector3(-100, 0, 0);
            BuildSaver.Instance.ClearBuild(gameObject);
            StartCoroutine(DelayedDestroy());
        }
        else
        {
            treeHealth = treeHealthMax;
        }

    }

    IEnumerator DelayedDestroy()
    {
        yield return new WaitForSeconds(0.05f);
        Destroy(gameObject);
    }

    void TakeLoot()
    {
        // Skill modification runs only once, so refilled objects do not scale their loot again.
        if (!skillModified)
        {
            SkillController.Instance.ModifyLoot(loot, skill, true);
            skillModified = true;
        }

        foreach (var l in loot)
        {
            GameController.Instance.LootTheItem(l.item, l.minCount, false);
        }
    }

    public void RandomizeAll()
    {
        foreach (var l in loot)
        {
            RandomizeLoot(l);
        }
    }

    /// <summary>
    /// Rolls once for each count above minCount and adds 1 on each hit; Random.Range(0, 100) yields
    /// 0 to 99, so chance acts as a percentage. E.g. min 1, max 3, chance 50 gives 1 to 3. Setting
    /// both bounds to the result and chance to 0 means a repeat call leaves the count unchanged.
    /// </summary>
    public static void RandomizeLoot(Loot ci)
    {
        int finalCount = ci.minCount;
        for (int i = ci.minCount + 1; i <= ci.maxCount; i++)
        {
            if (Random.Range(0, 100) < ci.chance)
            {
                finalCount++;
            }
        }
        ci.minCount = finalCount;
        ci.maxCount = finalCount;
        ci.chance = 0;
    }


}
