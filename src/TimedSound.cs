/*
 * Plays the named clip at this object through SoundManager forever, waiting a random minTime to
 * maxTime between plays and setting each returned source's maxDistance to distance.
 */
using UnityEngine;
using System.Collections;

public class TimedSound : MonoBehaviour {

    public string clipName;
    public float minTime = 0.1f;
    public float maxTime = 1f;
    public float distance = 100;

    SoundManager sm;

	// Use this for initialization
	void Start () {
        sm = SoundManager.Instance;
        StartCoroutine(PlaySound());
	}

    IEnumerator PlaySound()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));
            AudioSource aus = sm.PlaySoundAt(clipName, transform, true);
            aus.maxDistance = distance;
        }
    }
}
