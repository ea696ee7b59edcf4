/*
 * Shows the "interval" display through GBNHZshow once every 360 seconds of play. A period is
 * skipped when a "hurt" call arrived within the last 10 seconds.
 */
using UnityEngine;

public class AdsCounter : MonoBehaviour
{
    private static AdsCounter _instance;
    public float lastHurtTimer = 0f;
    public float lastHurt = 0f;
    int counter = 0;
    public static AdsCounter Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<AdsCounter>();
            return _instance;
        }
    }

    public void Update()
    {
        lastHurtTimer += Time.deltaTime;
        // Subtracting 360 rather than zeroing carries the overshoot forward, so 360.02 restarts at
        // 0.02. A skipped show also waits a full new period.
        if (lastHurtTimer > 360f)
        {
            if (Time.time - lastHurt > 10f)
                GBNHZshow.Instance.Show("interval");
            lastHurtTimer -= 360f;
        }
    }

    public void ADSCounter (string type)
    {
        // Only "hurt" advances the counter and stamps lastHurt, the time Update checks. Every type
        // is logged.
        if (type == "hurt")
        {
            counter++;
            if (counter != 0)
                if (counter % 1 == 0)
                {
                    lastHurt = Time.time;
                }
        }
        print("adsCounter: " + type + " " + counter);
    }
}
