using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on the server stand-in on a loopback port, and runs host commands.</summary>
public static class Harness
{
    static Server.Handle s_server;
    static readonly StringBuilder s_out = new StringBuilder();

    public static string Replies
    {
        get
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs/GameServer/replies")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return Path.Combine(dir, "stubs/GameServer/replies");
        }
    }

    /// <summary>Everything printed since Start: the game's log, the server's request lines, the host's output.</summary>
    public static string Out
    {
        get { lock (s_out) return s_out.ToString(); }
    }

    /// <summary>A fresh scene; overrides replace reply files ("task.GetDailyTaskInfo" -> its JSON).</summary>
    public static void Start(Dictionary<string, string> overrides = null)
    {
        if (s_server != null)
        {
            s_server.Stop();
        }
        string dir = Replies;
        if (overrides != null)
        {
            string copy = Path.Combine(Path.GetTempPath(), "replies-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(copy);
            foreach (string file in Directory.GetFiles(dir))
            {
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            }
            foreach (KeyValuePair<string, string> pair in overrides)
            {
                File.WriteAllText(Path.Combine(copy, pair.Key + ".json"), pair.Value);
            }
            dir = copy;
        }
        int port = FreePort();
        lock (s_out) s_out.Clear();
        Action<string> capture = delegate(string line) { lock (s_out) s_out.AppendLine(line); };
        Server.Print = capture;
        UnityEngine.Debug.Sink = capture;
        Host.Print = capture;
        s_server = Server.Start(dir, port);
        PlayerPrefs.DeleteAll();
        Singleton<LanguageSystem>.Instance.CurrentLanguage = "EN";
        Host.Scene(delegate(GameClient client) { client.m_strServerURL = "http://127.0.0.1:" + port + "/"; });
    }

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Runs host commands, one a line; returns what they printed (dump's tree included), without the
    /// commands' own echo.</summary>
    public static string Run(string commands)
    {
        int from = Out.Length;
        foreach (string line in commands.Split('\n'))
        {
            Host.Run(line);
        }
        return string.Join("\n", Out.Substring(from).Split('\n').Where(l => !l.StartsWith("> ")));
    }
}
