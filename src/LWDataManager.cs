/*
 * Reads and writes the player's progress in PlayerPrefs: golds, axes, per-level stones, passed
 * flags and boss flags, the furthest level reached, the selected level, and two one-time flags.
 * The keys join the land and level with a hyphen, as in "Passed1-4". Values that were never
 * written read as their defaults, so a fresh install starts at 0 golds on level 0-0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Context;

/// <summary>
/// The player's saved data, kept in PlayerPrefs. Levels are named "land-level", 0-based.
/// </summary>
public static class LWDataManager
{
    public static int GetGolds()
    {
        return PlayerPrefs.GetInt("Golds", 0);
    }

    public static void SetGolds(int golds)
    {
        PlayerPrefs.SetInt("Golds", golds);
    }

    public static void AddGolds(int golds, Action callback = null)
    {
        // MinusGolds reaches this with a negated amount, and the callback runs only after the new
        // total is stored.
        SetGolds(GetGolds() + golds);
        if (callback != null) callback();
    }

    public static void MinusGolds(int golds, Action callback)
    {
        AddGolds(-golds, callback);
    }

    public static int GetAxe()
    {
        return PlayerPrefs.GetInt("Axes", 0);
    }

    public static void SetAxe(int axes)
    {
        PlayerPrefs.SetInt("Axes", axes);
    }

    public static void MinusAxe(int axes, Action callback)
    {
        // Subtracts from the stored count and then runs the callback if one is given.
        SetAxe(GetAxe() - axes);
        if (callback != null) callback();
    }

    // The 3 stones of a level, kept as bits.
    public static List<bool> GetMagicStone(int land, int level)
    {
        // Bit 0 is the first stone, bit 1 the second and bit 2 the third, so a stored 5 reads as
        // true, false, true.
        int bits = PlayerPrefs.GetInt("Stones" + land + "-" + level, 0);
        return new List<bool> { (bits & 1) != 0, (bits & 2) != 0, (bits & 4) != 0 };
    }

    public static int CountMagicStone(int land)
    {
        int count = 0;
        // Sums over the land's TotalLevel levels, so a land with 10 levels of 3 stones holds at
        // most 30.
        for (int level = 0; level < StaticContext.listLand[land].TotalLevel; level++)
        {
            foreach (bool stone in GetMagicStone(land, level))
            {
                if (stone) count++;
            }
        }
        return count;
    }

    // Reached, so playable; level 0-0 is reached from the start.
    public static bool PassedLevel(int land, int level)
    {
        return (land == 0 && level == 0) || PlayerPrefs.GetInt("Passed" + land + "-" + level, 0) == 1;
    }

    public static bool PassedBossLevel(int land, int level)
    {
        return PlayerPrefs.GetInt("Boss" + land + "-" + level, 0) == 1;
    }

    public static void SetPassedBossLevel(int land, int level)
    {
        PlayerPrefs.SetInt("Boss" + land + "-" + level, 1);
    }

    // A won level keeps its 3 stones and opens the next one, which becomes the current progress.
    public static void WinLevel(int land, int level)
    {
        // Storing 7 sets all three stone bits.
        PlayerPrefs.SetInt("Stones" + land + "-" + level, 7);
        PlayerPrefs.SetInt("Passed" + land + "-" + level, 1);
        // Steps to the next level, or to level 0 of the next land after the last level; winning
        // the last level of the last land opens nothing more. For example, WinLevel(0, 9) with 10
        // levels opens 1-0.
        if (++level >= StaticContext.listLand[land].TotalLevel)
        {
            if (++land >= StaticContext.listLand.Count) return;
            level = 0;
        }
        PlayerPrefs.SetInt("Passed" + land + "-" + level, 1);
        string[] process = GetCurrentProcess().Split('-');
        int currentLand = int.Parse(process[0]);
        // Compares land first and then level, so CurrentProcess only moves forward. With 1-2
        // stored, opening 0-5 leaves it unchanged, while opening 1-3 replaces it.
        if (land > currentLand || (land == currentLand && level > int.Parse(process[1])))
        {
            PlayerPrefs.SetString("CurrentProcess", land + "-" + level);
        }
    }

    public static string GetCurrentProcess()
    {
        // Defaults to 0-0, the level that PassedLevel always treats as reached.
        return PlayerPrefs.GetString("CurrentProcess", "0-0");
    }

    public static string GetCurrentSelect()
    {
        return PlayerPrefs.GetString("CurrentSelect", "0-0");
    }

    public static void SetCurrentSelect(int land, int level)
    {
        PlayerPrefs.SetString("CurrentSelect", land + "-" + level);
    }

    public static bool IsFirstPlay()
    {
        // Stays true until SetFirstPlay writes the flag.
        return PlayerPrefs.GetInt("Played", 0) == 0;
    }

    // Records that the first play has happened.
    public static void SetFirstPlay()
    {
        PlayerPrefs.SetInt("Played", 1);
    }

    public static bool IsAdmin()
    {
        return PlayerPrefs.GetInt("Admin", 0) == 1;
    }

    public static void SetAdmin()
    {
        PlayerPrefs.SetInt("Admin", 1);
    }
}
