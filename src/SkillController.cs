using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the steps of each skill; a skill's factor grows from 1 to 3 as its steps reach
/// stepsToMax.
/// </summary>
public class SkillController : MonoBehaviour
{
    private static SkillController _instance;
    public static SkillController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SkillController>();
            }
            return _instance;
        }
    }

    public int stepsToMax = 100;
    // Steps per skill, indexed by the Skills value.
    public int[] steps = new int[System.Enum.GetValues(typeof(Skills)).Length];

    public void AddStep(Skills skill, int n)
    {
        steps[(int)skill] += n;
        print(skill + " skill: " + steps[(int)skill]);
    }

    /// <summary>
    /// 1 with no steps, 3 from stepsToMax steps on, e.g. 2 at half of stepsToMax.
    /// </summary>
    public float Get3xValue(Skills skill)
    {
        return 1 + 2 * Mathf.Clamp01((float)steps[(int)skill] / stepsToMax);
    }

    /// <summary>
    /// Multiplies every loot's minCount and maxCount by the skill's factor, rounded up when roundUp
    /// is set and to the nearest otherwise.
    /// </summary>
    public void ModifyLoot(List<Loot> loot, Skills skill, bool roundUp)
    {
        float factor = Get3xValue(skill);
        foreach (Loot l in loot)
        {
            l.minCount = roundUp ? Mathf.CeilToInt(l.minCount * factor) : Mathf.RoundToInt(l.minCount * factor);
            l.maxCount = roundUp ? Mathf.CeilToInt(l.maxCount * factor) : Mathf.RoundToInt(l.maxCount * factor);
        }
    }
}
