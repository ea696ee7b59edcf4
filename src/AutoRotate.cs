using UnityEngine;

/// <summary>
/// Keeps the object turned toward target, e.g. a bot's icon toward the player.
/// </summary>
public class AutoRotate : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
