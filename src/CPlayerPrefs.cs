/*
 * Thin static wrapper over PlayerPrefs that passes ints and strings through unchanged and stores
 * bools as the ints 1 and 0.
 */
using UnityEngine;

/// <summary>
/// Saved values over PlayerPrefs, kept plain (no encoding). Bools are stored as 1 and 0.
/// </summary>
public static class CPlayerPrefs
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Any nonzero stored int reads as true; for a missing key the default is first mapped to 1
        // or 0.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
