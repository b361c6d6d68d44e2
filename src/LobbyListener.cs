using UnityEngine;
using MoreMountains.Tools;
using Prototype.NetworkLobby;

public class LobbyListener : PersistentSingleton<LobbyListener>
{
    private static bool firstTime = false;
    protected override void Awake()
    {
        base.Awake();
        if (firstTime == false)
        {
            LobbyUtil.Reset();
            LobbyUtil.Register();
            firstTime = true;
        }
    }
    void Update()
    {

    }
}
