using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state (singletons, PlayerPrefs, the room), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine, room and session, with the menus' scene builders and prefabs.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        EngineHost.Reset();
        PhotonHost.Reset();
        Context.Init();
        Context.playerSkin = "hat0";
        Context.notRequestInvite = false;
        Context.textureLastscene = null;
        Context.StaticContext.landSelected = Context.StaticContext.levelSelected = 0;
        LobbyUtil.Reset();
        typeof(LobbyListener).GetField("registered", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        MultiPlayerGameManager.m_Orcs.Clear();
        Scenes.Register();
    }

    // Nothing the game ran in a frame may have thrown.
    public virtual void Dispose() => Assert.Empty(EngineHost.Exceptions);

    // Builds objects as a loaded scene holds them: Awake/OnEnable run once build has wired them.
    protected static T Scene<T>(Func<T> build)
    {
        T result = default;
        EngineHost.BuildScene(() => result = build());
        return result;
    }

    protected static GameObject Make(string name, Transform parent = null, bool active = true) => Scenes.Make(name, parent, active);
    protected static T Ui<T>(string name, Transform parent = null, bool active = true) where T : Component => Scenes.Ui<T>(name, parent, active);
    protected static T Set<T>(T target, string field, object value) => Scenes.Set(target, field, value);
    protected static object Get(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    // Runs frames until the pending scene load is done and the new scene has had its first frame.
    protected static string Loaded()
    {
        int count = EngineHost.LoadedScenes.Count;
        for (int i = 0; i < 5 && EngineHost.LoadedScenes.Count == count; i++) EngineHost.Frame();
        EngineHost.Frame();
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }
}
