using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Loads the example's "Game" scene and plays it as a player would; fails a test that made a
/// script throw.
/// </summary>
public abstract class GameTest : IDisposable {
    protected readonly StringWriter Output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest() {
        Console.SetOut(Output);
    }

    /// <summary>Fresh progress, set by the action if given, then the Game scene past its first frame.</summary>
    protected static void StartGame(Action progress = null) {
        PlayerPrefs.DeleteAll();
        if(progress != null)
            progress();
        Scenes.Register();
        Engine.Errors.Clear();
        Engine.LoadScene("Game");
        Player.Wait(Player.Frame);
    }

    protected static void PlayLevel(int number) {
        Player.Click("LogoMenuPlay");
        Player.Wait(0.5f);
        Assert.True(Player.Level(number));
    }

    protected static GameManager Game {
        get { return GameManager.Instance; }
    }

    protected static GameObject Get(string name) {
        return GameObject.Find(name) ?? Engine.FindAny(name);
    }

    protected static string Label(string name) {
        return Get(name).GetComponent<UILabel>().text;
    }

    protected int Count(string printed) {
        return Output.ToString().Split(printed).Length - 1;
    }

    public void Dispose() {
        Console.SetOut(console);
        Assert.Empty(Engine.Errors);
    }
}
