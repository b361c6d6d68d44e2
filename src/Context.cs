using System;
using System.Collections.Generic;
using UnityEngine;

public enum DisconnectReason
{
    None
}

/// <summary>
/// The session's shared state: the chosen skin and items, the race's end, the world list.
/// </summary>
public static class Context
{
    public static string playerSkin = "hat0";
    public static bool isAxe;
    public static bool isSpeed;
    public static bool isShield;
    public static bool isMagnet;
    public static bool isEngame;
    public static Texture2D textureLastscene;
    public static bool runAlone;
    public static bool notRequestInvite;
    public static DisconnectReason disconnectReason;

    public static void Init()
    {
        ResetItemEquipped();
        isEngame = false;
        runAlone = false;
        disconnectReason = DisconnectReason.None;
    }

    public static void ResetItemEquipped()
    {
        isAxe = false;
        isSpeed = false;
        isShield = false;
        isMagnet = false;
    }

    public static class StaticContext
    {
        public class Land
        {
            public string Name;
            public int TotalLevel;
            // Stones this world needs before the next world opens.
            public int MagicStone;
        }

        public static List<Land> listLand = new List<Land>
        {
            new Land { Name = "Jungle", TotalLevel = 10, MagicStone = 20 },
            new Land { Name = "Desert", TotalLevel = 10, MagicStone = 20 },
            new Land { Name = "Castle", TotalLevel = 10, MagicStone = 20 }
        };

        public static int levelSelected;
        public static int landSelected;
    }

    public static class Confirm
    {
        public static void AddMessageYes(string message, Action<object> onYes = null)
        {
            // Closing the box answers as the one button does.
            ConfirmBox.Setup().AddOkMessage(message, onYes, onYes, "OK");
        }
    }
}
