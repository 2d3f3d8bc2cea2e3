using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Shared setup: an in-process server (or none), the client's settings, the Loader scene.</summary>
public sealed class Client : IDisposable
{
    public Server Server { get; }
    public string Prefs { get; } = Path.Combine(Path.GetTempPath(), "games-prefs-" + Guid.NewGuid().ToString("N") + ".json");

    public Client(Action<Settings> configure = null, bool serverUp = true)
    {
        Engine.Reset();
        var settings = new Settings { TcpPort = 0, HttpPort = 0, Log = _ => { } };
        configure?.Invoke(settings);
        int tcp, http;
        if (serverUp)
        {
            Server = new Server(settings);
            Server.Start();
            tcp = Server.TcpPort;
            http = Server.HttpPort;
        }
        else
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            tcp = http = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        Environment.SetEnvironmentVariable("GAMES_VERSION", null);
        Environment.SetEnvironmentVariable("GAMES_WEB", "http://127.0.0.1:" + http);
        Environment.SetEnvironmentVariable("GAMES_SFS_PORT", tcp.ToString());
        Environment.SetEnvironmentVariable("GAMES_PREFS", Prefs);
        Start();
    }

    /// <summary>What the start does: register the scenes and load the Loader.</summary>
    public void Start()
    {
        Scenes.Register();
        Engine.LoadScene("Loader");
    }

    /// <summary>A fresh start with the same settings and PlayerPrefs file.</summary>
    public void Restart()
    {
        Engine.Reset();
        Start();
    }

    /// <summary>Runs frames for up to about realSeconds of real time (rounds run on the server's clock).</summary>
    public static void Wait(Func<bool> done, float realSeconds = 15) =>
        Assert.True(Engine.RunUntil(done, realSeconds * 20), "timed out");

    /// <summary>Runs frames until done; 100 s of frame time is about 5 s of real time for replies to come.</summary>
    public static void Until(Func<bool> done) =>
        Assert.True(Engine.RunUntil(done, timeoutSeconds: 100, realTime: false), "timed out");

    public static GameObject Find(string path) => Engine.FindPath(path) ?? throw new ArgumentException("no object at " + path);
    public static bool Active(string path) => Engine.FindPath(path) is GameObject go && go.activeInHierarchy;
    public static string Text(string path) => Find(path).GetComponent<Text>().text;
    public static string Field(string path) => Find(path).GetComponent<InputField>().text;
    public static void Type(string path, string text) => Find(path).GetComponent<InputField>().text = text;
    public static void Click(string path) => Assert.True(Engine.Click(Find(path)), "nothing took the click on " + path);

    public static void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Frame(0.02f);
    }

    public const string Alert = "Canvas/AlertDialog";
    public const string AlertText = "Canvas/AlertDialog/Message";

    /// <summary>Runs until the wheel scene shows its login screen.</summary>
    public Client ToLogin()
    {
        Until(() => Engine.FindPath("Main Camera") != null && Active("Canvas/Login"));
        Engine.Frame(0.02f); // the scripts' Start
        return this;
    }

    public void TypeLogin(string name, string password)
    {
        Type("Canvas/Login/Username", name);
        Type("Canvas/Login/Password", password);
    }

    /// <summary>Logs in by the login button and runs until the lobby shows.</summary>
    public Client LogIn(string name = "demo", string password = "demo123")
    {
        TypeLogin(name, password);
        Click("Canvas/Login/LoginButton");
        Until(() => Active("Canvas/Lobby"));
        Engine.Frame(0.02f); // LobbyCS.Start
        return this;
    }

    public Account Account(string name) => Server.Accounts.Find(name);

    public void Dispose()
    {
        Server?.Stop();
        Engine.Reset();
        File.Delete(Prefs);
    }
}

/// <summary>
/// A game test that fails on what the scripts throw: the engine stand-in and the client library's
/// dispatch of replies to their listeners write it to stderr.
/// </summary>
public abstract class FailsOnThrow : IDisposable
{
    readonly TextWriter stderr = Console.Error;
    readonly StringWriter thrown = new StringWriter();

    protected FailsOnThrow() => Console.SetError(thrown);

    public void Dispose()
    {
        Console.SetError(stderr);
        Assert.True(thrown.ToString() == "", thrown.ToString());
    }
}
