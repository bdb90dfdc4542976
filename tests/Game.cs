/*
 * Sets up one isolated game run per test. It creates a temporary folder that holds feeds.tsv and
 * the save path, starts ScoreServer on a free loopback port and sends console output into log.
 * Start then builds the scene. Tests drive the game through Tap, Restart and Text, and read its
 * state through gc and gui. Dispose stops the server, restores the console and deletes the folder.
 * Tests run one at a time because Console, Application.persistentDataPath, Advertisement.outcome
 * and Engine are shared by the whole process.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game as the start runs it: the start's scene in a new save folder, against a score server
/// stand-in on a free loopback port, with what it logs kept.
/// </summary>
public sealed class Game : IDisposable
{
    public Scene scene;
    public string url;
    public StringWriter log = new StringWriter();
    HttpListener server;
    TextWriter console = Console.Out;
    string dir;

    public Game(params string[] feeds)
    {
        int port = FreePort();
        dir = Directory.CreateTempSubdirectory("smithy").FullName;
        File.WriteAllLines(Path.Combine(dir, "feeds.tsv"), feeds);
        server = ScoreServer.Start(port, Path.Combine(dir, "feeds.tsv"));
        url = "http://127.0.0.1:" + port + "/";
        Application.persistentDataPath = Path.Combine(dir, "save");
        Advertisement.outcome = ShowResult.Finished;
        Console.SetOut(log);
        Start();
    }

    /// <summary>
    /// Binding to port 0 lets the OS choose a free port, and the probe is stopped again so that
    /// ScoreServer can bind to it.
    /// </summary>
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public GameController gc
    {
        get { return scene.gameController; }
    }

    public GUIHandeler gui
    {
        get { return scene.gui; }
    }

    public void Start()
    {
        Engine.Reset();
        scene = Scene.Build(url);
        Engine.Run(0.1f);
    }

    public void Restart()
    {
        gui.YesButton();
        Start();
    }

    public void Tap(bool hit)
    {
        // Steps until the indicator's hit state matches the wanted one, for at most 500 steps, and
        // then clicks even if it never matched.
        for (int i = 0; i < 500 && scene.indicator.IsHit() != hit; i++)
            Engine.Step();
        gui.ClickButton();
        Engine.Step();
    }

    public static Text Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>();
    }

    public void Dispose()
    {
        Engine.Reset();
        server.Stop();
        Console.SetOut(console);
        Directory.Delete(dir, true);
    }
}
