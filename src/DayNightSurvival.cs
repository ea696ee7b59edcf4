using UnityEngine;

/// <summary>
/// time is the fraction of the day, 0 to 1, going round once every dayLength seconds; below 0.3 it
/// is night for the bot spawn points.
/// </summary>
public class DayNightSurvival : MonoBehaviour
{
    private static DayNightSurvival _instance;
    public static DayNightSurvival Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DayNightSurvival>();
            }
            return _instance;
        }
    }

    public float dayLength = 600;
    [Range(0, 1)]
    public float time = 0.5f;

    void Update()
    {
        time += Time.deltaTime / dayLength;
        if (time >= 1)
        {
            time -= 1;
        }
    }
}
