using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The daily free wedding ceremony: after a ceremony ends it is locked for a day, and the daily
/// gift may pop once a calendar day. Times are kept in PlayerPrefs.
/// </summary>
public class DailySceneLockData
{
    private const string SaveTimeKey = "daily_scene_lock_time";
    private const string PopDateKey = "daily_scene_lock_pop_date";
    private static readonly TimeSpan LockSpan = TimeSpan.FromDays(1);

    private static DailySceneLockData m_Instance;

    public static DailySceneLockData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new DailySceneLockData();
            }
            return m_Instance;
        }
    }

    // Starts the lock from now when the ceremony was played free; a locked visit leaves it as it was.
    public void SaveTime()
    {
        if (!IsReady())
        {
            return;
        }
        PlayerPrefs.SetString(SaveTimeKey, DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    // The free ceremony is available: never played, or a day has passed since.
    public bool IsReady()
    {
        return GetTimeSpan() <= TimeSpan.Zero;
    }

    // Time left until the free ceremony is available again; zero when it is.
    public TimeSpan GetTimeSpan()
    {
        DateTime saved;
        if (!TryGetSavedTime(out saved))
        {
            return TimeSpan.Zero;
        }
        TimeSpan left = saved + LockSpan - DateTime.UtcNow;
        if (left < TimeSpan.Zero)
        {
            return TimeSpan.Zero;
        }
        // A clock set back must not lock for more than a day.
        return left > LockSpan ? LockSpan : left;
    }

    /// <summary>
    /// True the first time it is asked on a calendar day; later calls that day give false.
    /// </summary>
    public bool GetPopEnable()
    {
        string today = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        if (PlayerPrefs.GetString(PopDateKey, string.Empty) == today)
        {
            return false;
        }
        PlayerPrefs.SetString(PopDateKey, today);
        PlayerPrefs.Save();
        return true;
    }

    private bool TryGetSavedTime(out DateTime saved)
    {
        saved = DateTime.MinValue;
        string text = PlayerPrefs.GetString(SaveTimeKey, string.Empty);
        long ticks;
        if (string.IsNullOrEmpty(text) || !long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
        {
            return false;
        }
        saved = new DateTime(ticks, DateTimeKind.Utc);
        return true;
    }
}
