/*
 * Any script can reach the scene's single instance through Instance, which finds it on first use.
 * PrintText logs the message, shows it and restarts the countdown, and Update blanks the text once
 * that countdown drops to zero.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message on text for showTime seconds.
/// </summary>
public class FloatedText : MonoBehaviour
{
    private static FloatedText _instance;
    public static FloatedText Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FloatedText>();
            }
            return _instance;
        }
    }

    public Text text;
    public float showTime = 2;
    float timer;

    public void PrintText(string value)
    {
        print(value);
        text.text = value;
        timer = showTime;
    }

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            // A second PrintText during the countdown resets timer, so only the latest message's
            // full showTime counts.
            if (timer <= 0)
            {
                text.text = string.Empty;
            }
        }
    }
}
