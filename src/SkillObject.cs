using UnityEngine;

/// <summary>
/// Gives its skill a step when the object it sits on is destroyed (a bot calls Destroy at death).
/// </summary>
public class SkillObject : MonoBehaviour
{
    public Skills skill;
    public int step = 1;

    public void Destroy()
    {
        SkillController.Instance.AddStep(skill, step);
    }
}
