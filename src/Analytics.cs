// Stand-in for the game's analytics service (plain): each event is only written to the log.
using UnityEngine;

public static class Analytics
{
    public static void LogSpawn()
    {
        Debug.Log("Analytics: Spawn");
    }

    public static void LogInviteFacebook()
    {
        Debug.Log("Analytics: InviteFacebook");
    }

    public static void LogBuyItem(string item)
    {
        Debug.Log("Analytics: BuyItem " + item);
    }
}
