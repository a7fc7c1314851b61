/*
 * Extension helpers that write strings into UI Text components, found on a GameObject or given
 * directly, plus a minutes:seconds formatter for a count of seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CExtension
{
    public static void SetText(this GameObject obj, string value)
    {
        Text textComponent = obj.GetComponent<Text>();
        if (textComponent != null)
        {
            textComponent.text = value;
        }
    }

    public static void SetText(this Text objText, string value)
    {
        objText.text = value;
    }

    public static void SetTimeText(this Text text, string preFix, int time)
    {
        System.TimeSpan stopTimeSpan = System.TimeSpan.FromSeconds(time);
        // Hours are dropped, so 3725 seconds shows as 02:05.
        text.text = preFix + string.Format("{0:D2}:{1:D2}", stopTimeSpan.Minutes, stopTimeSpan.Seconds);
    }
}
