// The start: does the engine's part and no more. It loads the MainMenu scene, runs frames on the
// stand-in engine, taps to play, and clicks through Intro and Level until the game asks for "Map0-0".
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        EngineHost.Reset();
        Scenes.Register();
        Open("MainMenu");
        Console.WriteLine("MainMenu: tap to play");
        GameObject.Find("TapToPlay").GetComponent<Button>().onClick.Invoke();
        Open(null);

        while (SceneManager.GetActiveScene().name == "Intro")
        {
            string shown = string.Join(", ", new[] { "Intro1", "Intro2" }.Where(n => GameObject.Find(n) != null));
            Console.WriteLine("Intro: showing [" + shown + "], tap");
            EngineHost.Run(1.1f);
            EngineHost.Tap();
            EngineHost.Frame();
        }
        EngineHost.Frame();
        Console.WriteLine("-- scene " + SceneManager.GetActiveScene().name);

        var world = UnityEngine.Object.FindObjectOfType<WorldPanel>();
        Console.WriteLine("Level: world \"" + world.LevelName.text + "\", stones " + world.CollectedText.text);
        var first = GameObject.Find("Level0").GetComponent<Button>();
        Console.WriteLine("Level: button 1 playable = " + first.interactable + ", button 2 playable = " + GameObject.FindObjectsOfType<LevelButton>()[1].GetComponent<Button>().interactable);
        first.onClick.Invoke();
        var panel = UnityEngine.Object.FindObjectOfType<LevelPanel>();
        Console.WriteLine("Level panel: " + panel.LevelText.text + ", Play");
        panel.OnClickPlay();
        EngineHost.Frame();
        Console.WriteLine("The game asked for scene \"" + EngineHost.LoadedScenes.Last() + "\"");
    }

    // Runs frames until a scene load is done; a name loads that scene first.
    static void Open(string scene)
    {
        int loaded = EngineHost.LoadedScenes.Count;
        if (scene != null) SceneManager.LoadScene(scene);
        while (EngineHost.LoadedScenes.Count == loaded) EngineHost.Frame();
        EngineHost.Frame();
        Console.WriteLine("-- scene " + SceneManager.GetActiveScene().name);
    }
}
