using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game's clips; PlaySoundAt plays one by name on a new AudioSource at a place.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
            }
            return _instance;
        }
    }

    public List<AudioClip> clips;

    /// <summary>
    /// The source's object stands at `at`, follows it when follow is set, and is destroyed once the
    /// clip has played.
    /// </summary>
    public AudioSource PlaySoundAt(string clipName, Transform at, bool follow)
    {
        AudioClip clip = clips.Find(c => c.name == clipName);
        GameObject go = new GameObject("Sound " + clipName);
        go.transform.position = at.position;
        if (follow)
        {
            go.transform.SetParent(at);
        }
        AudioSource aus = go.AddComponent<AudioSource>();
        aus.clip = clip;
        aus.Play();
        Destroy(go, clip.length);
        return aus;
    }
}
