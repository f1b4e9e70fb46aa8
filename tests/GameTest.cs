using System;
using System.IO;
using System.Linq;
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine with its own PlayerPrefs file and the shipped game data;
// Play() runs the example's Loader and Main scenes as the player's start does.
public abstract class GameTest : IDisposable
{
    protected const string Generators = "Canvas/Drawer/Generators/List/GeneratorItem(Clone)";
    protected const string Levels = "Canvas/Drawer/Levels/List/LevelItem(Clone)";
    protected const string Boosters = "Canvas/Drawer/Boosters/List/BoosterItem(Clone)";
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "clicker-tests", Guid.NewGuid() + ".json");
        Console.SetOut(output);
        Scenes.Register();
        GameState.config = Scenes.config;
    }

    // A test that never saved has no file (nor, on a new machine, its folder) to delete.
    public void Dispose() { if (File.Exists(PlayerPrefs.path)) File.Delete(PlayerPrefs.path); }

    protected static GameState State => Main.gameState;
    protected static GameConfig Config => Scenes.config;
    protected string Output => output.ToString();

    protected static void Play() => Shell.Start();
    protected static void Run(params string[] lines) { foreach (string line in lines) Shell.Run(line); }

    protected static T Spec<T>(string id) where T : UnityEngine.Object => Resources.Load<T>(id);
    protected static Generator Gen(string id) => State.generators[Spec<GeneratorSpec>(id)];
    protected static Booster Boost(string id) => State.boosters[Spec<BoosterSpec>(id)];

    protected static GameObject Find(string path) => Shell.Find(path);

    protected static bool Shown(string path) => Find(path) is GameObject go && go.activeInHierarchy;
    protected static string TextAt(string path) => Find(path).GetComponent<Text>().text;
    protected static bool Interactable(string path) => Find(path).GetComponent<Button>().interactable;

    // A GameState over the shipped data without any scene.
    protected static GameState NewState() => new GameState { currentLevelSpec = Scenes.config.startScene };
}
