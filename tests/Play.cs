using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in has one scene and one clock.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, at time 0, with a persistentDataPath of its own.</summary>
public abstract class Play : IDisposable
{
    protected Play()
    {
        Engine.Reset();
        UnityEngine.InputSystem.Gamepad.current = null;
        Application.persistentDataPath = Directory.CreateTempSubdirectory("program-").FullName;
        Scenes.Register();
    }

    public void Dispose() => Directory.Delete(Application.persistentDataPath, true);

    protected static string SavePath => Path.Combine(Application.persistentDataPath, "GameData.txt");

    /// <summary>Loads a scene as the game does and runs it past the player's first grab (0.25 s).</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Run(0.3f);
    }

    protected static void Run(float seconds) => Engine.Run(seconds);

    protected static void RunUntil(Func<bool> done, float seconds = 10)
    {
        for (int i = 0; i < seconds / Engine.frameTime && !done(); i++)
            Engine.Frame();
        Assert.True(done());
    }

    /// <summary>Typed commands, as the example takes them.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(Program.Command(command));
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static GameObject Named(string name) => Array.Find(Object.FindObjectsOfType<GameObject>(), o => o.name == name);

    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    protected static Launcher Player => Find<Launcher>();
    protected static GameStatus Status => Find<GameStatus>();
    protected static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    protected static Grabber Right => Named("Right Hand").GetComponent<Grabber>();
    protected static Grabber Left => Named("Left Hand").GetComponent<Grabber>();

    /// <summary>A body tagged "player", for the level pieces' own scenes.</summary>
    protected static GameObject Walker(float x, float y, RigidbodyType2D type = RigidbodyType2D.Kinematic)
    {
        GameObject player = Scenes.Make("Player", x, y);
        player.tag = "player";
        Scenes.Box(player, 1, 1, body: type);
        return player;
    }
}
