using UnityEngine;
using System;

/// <summary>
/// Small helpers for audio playback, stored sound and music switches, and second-based clock
/// values.
/// </summary>
public static class ExtensionMethods
{
    /// <summary>
    /// Plays only while the sound setting on SoundManager is on, so callers need no check of their
    /// own.
    /// </summary>
    public static void PlayClip(this AudioSource audio)
    {
        if (SoundManager.instance.sound)
        {
            audio.Play();
        }
    }

    #region System

    /// <summary>
    /// Reads the stored sound switch.
    /// </summary>
    /// <returns><c>true</c> if sound is on; otherwise, <c>false</c>.</returns>
    public static bool Sound()
    {
        // A missing key counts as on, so a first run starts with sound enabled; any stored value
        // other than 0 also counts as on.
        if (!PlayerPrefs.HasKey("sound")) { return true; }
        if (PlayerPrefs.GetInt("sound") == 0) { return false; }
        return true;
    }

    /// <summary>
    /// Reads the stored music switch.
    /// </summary>
    /// <returns><c>true</c> if music is on; otherwise, <c>false</c>.</returns>
    public static bool Music()
    {
        // Same rule as for sound: no stored key means music is on.
        if (!PlayerPrefs.HasKey("music")) { return true; }
        if (PlayerPrefs.GetInt("music") == 0) { return false; }
        return true;
    }

    /// <summary>
    /// Stores the sound switch.
    /// </summary>
    /// <param name="status"><c>true</c> turns sound on.</param>
    public static void Sound(bool status)
    {
        if (status) { PlayerPrefs.SetInt("sound", 1); }
        else { PlayerPrefs.SetInt("sound", 0); }
    }

    /// <summary>
    /// Stores the music switch.
    /// </summary>
    /// <param name="status"><c>true</c> turns music on.</param>
    public static void Music(bool status)
    {
        if (status) { PlayerPrefs.SetInt("music", 1); }
        else { PlayerPrefs.SetInt("music", 0); }
    }

    /// <summary>
    /// The start time of a new challenge.
    /// </summary>
    /// <returns>The start of the current 12-hour block, in seconds.</returns>
    public static int TimeStarmission()
    {
        // Rounds the time of day down to a 43200-second (12-hour) block. At 15:00 on day 10 this
        // gives 10*86400 + 43200 = 907200. The value resets when the year rolls over, because
        // DayOfYear starts again at 1.
        return (System.DateTime.Now.DayOfYear * 86400) + (int)(System.DateTime.Now.TimeOfDay.TotalSeconds / 43200) * 43200;
    }

    /// <summary>
    /// The current time.
    /// </summary>
    /// <returns>The current time, in seconds.</returns>
    public static int TimeCurrent()
    {
        // Day of year times 86400 plus seconds since midnight, so later moments in the same year
        // give larger values. Comparing values across a new year gives wrong differences.
        return (System.DateTime.Now.DayOfYear * 86400) + (int)System.DateTime.Now.TimeOfDay.TotalSeconds;
    }

    /// <summary>
    /// Formats a span of time as a countdown.
    /// </summary>
    /// <returns>The span as HH:MM:SS.</returns>
    /// <param name="time">The span in seconds.</param>
    public static string TimeToString(int time)
    {
        // Formats as HH:MM:SS with hours not capped at 24. For example, 3725 becomes "01:02:05"
        // and 90000 becomes "25:00:00".
        return (time / 3600).ToString("D2") + ":" + (time % 3600 / 60).ToString("D2") + ":" + (time % 60).ToString("D2");
    }

    #endregion
}
