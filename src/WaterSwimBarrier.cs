/*
 * Entering this trigger cuts the player's swim speed to 5%. Leaving multiplies it by 20, so one
 * enter and one exit restore it, since 0.05 × 20 = 1.
 */
using UnityEngine;

public class WaterSwimBarrier : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
            GameController.Instance.playerController.fps.m_SwimSpeed *= 0.05f;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
            GameController.Instance.playerController.fps.m_SwimSpeed *= 20f;
    }
}
