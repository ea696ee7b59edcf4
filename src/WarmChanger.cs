/*
 * Changes the player's warmth continuously while a "Player" collider is inside this trigger. The
 * flag flips on enter and exit, and Update applies warmValue per second.
 */
using UnityEngine;

public class WarmChanger : MonoBehaviour
{
    public float warmValue = 0f;
    public bool inArea = false;
    PlayerData data;

	void Start ()
    {
        data = GameController.Instance.playerData;
	}
	void Update ()
    {
	    if (inArea == true)
        {
            // Scaling by frame time makes warmValue a per-second rate, e.g. 2 over 0.5 s gives +1.
            data.ChangeWarm(warmValue * Time.deltaTime);
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
            inArea = true;
    }

    void OnTriggerExit (Collider col)
    {
        if (col.CompareTag("Player"))
            inArea = false;
    }
}
