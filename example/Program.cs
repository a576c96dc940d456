// Starts the game on the engine stand-in: the game server stand-in on loopback, a data folder that
// lasts between starts, 00_splash, then frames until the menu has started. The log is printed.
// Usage: dotnet run --project example [-- <data folder>]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.GetFullPath(args.Length > 0 ? args[0] : "example-data");
        Directory.CreateDirectory(data);

        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var server = new GameServer("127.0.0.1", port, Path.Combine(data, "server.json"));
        server.Start();

        Engine.Reset(data);
        Scenes.ServerUrl = server.Url;
        Scenes.MessageBox();
        SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
        SceneManager.LoadScene("00_splash");

        bool started = Engine.RunUntil(() => SceneManager.GetActiveScene().name == "03_menu"
            && GameObject.Find("PlayerCanvas/STAR") != null, 2000);
        Engine.RunFrames(30);
        server.Stop();
        if (!started)
        {
            Console.WriteLine("The menu did not start; scene " + SceneManager.GetActiveScene().name);
            return 1;
        }
        GameObject message = GameObject.Find("MessageBox(Clone)/Message/Text");
        Console.WriteLine("Menu: player " + GameInfo.UserData.UserId + ", stars " + GameInfo.UserData.StarCount + ", "
            + (message != null ? "message \"" + message.GetComponent<UnityEngine.UI.Text>().text + "\"" : "no login bonus message"));
        return 0;
    }
}
