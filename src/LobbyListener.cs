/*
 * Persistent singleton that resets and registers LobbyUtil once per run; the static flag stops
 * later Awake calls from repeating it.
 */
using UnityEngine;
using MoreMountains.Tools;
using Prototype.NetworkLobby;

public class LobbyListener : PersistentSingleton<LobbyListener>
{
    private static bool registered = false;
    protected override void Awake()
    {
        base.Awake();
        if (registered == false)
        {
            LobbyUtil.Reset();
            LobbyUtil.Register();
            registered = true;
        }
    }
    void Update()
    {

    }
}
