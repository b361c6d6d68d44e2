// The host's part: runs the engine's frames, gives input, resources, prefabs and scenes, and shows what the game asked of the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static readonly List<string> LoadedScenes = new List<string>();
        public static bool QuitRequested;
        // Whether Unity Ads says an ad is ready (showing it still fails).
        public static bool AdReady;
        // What the game's messages and coroutines threw (the engine logs it and goes on).
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<(string shape, Vector3 center, Vector3 size, float radius, Color color)> GizmoCalls = new List<(string, Vector3, Vector3, float, Color)>();

        // Everything goes, without messages: objects (kept ones too), prefabs, coroutines, time, input, prefs, resources, scenes.
        public static void Reset()
        {
            foreach (var g in Engine.objects) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.timed.Clear();
            Engine.defer = 0;
            Engine.scene = "";
            Engine.pendingScene = null;
            Time.t = Time.ut = 0;
            Time.dt = 0.02f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Input.buttons.Clear(); Input.axes.Clear();
            Input.EndFrame();
            PlayerPrefs.prefs.Clear();
            Resources.assets.Clear();
            SceneBuilders.Clear();
            LoadedScenes.Clear();
            GizmoCalls.Clear();
            Gizmos.color = Color.white;
            QuitRequested = AdReady = false;
            Exceptions.Clear();
        }

        public static void Frame(float deltaTime = 0.02f) => Engine.Frame(deltaTime);
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (int n = (int)Math.Ceiling(seconds / deltaTime - 1e-3); n > 0; n--) Frame(deltaTime);
        }

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);
        public static void Tap() => Input.tap = true;
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void PressButton(string name) { Input.buttons.Add(name); Input.buttonsDown.Add(name); }
        public static void ReleaseButton(string name) { Input.buttons.Remove(name); Input.buttonsUp.Add(name); }

        public static void AddResource(string path, Object asset) => Resources.assets[path] = asset;

        // The hierarchy under root becomes an asset: in no scene, no messages, not found; Instantiate gives live copies.
        public static GameObject MakePrefab(GameObject root)
        {
            root.asset = true;
            return root;
        }

        // Awake/OnEnable of what build makes wait until it returns, then run in creation order.
        public static void BuildScene(Action build)
        {
            Engine.defer++;
            try { build(); }
            finally { Engine.defer--; }
            if (Engine.defer == 0) foreach (var b in Engine.behaviours.ToArray()) Engine.Sync(b);
        }
    }
}
