// Stand-in for the game's PHP server: answers /NAME.php?do=ACTION with DIR/NAME.ACTION.json (404 when there is none)
// and prints each request with its form fields.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class Server
{
    public static Action<string> Print = Console.WriteLine;

    public sealed class Handle : IDisposable
    {
        internal HttpListener m_listener;
        public void Stop() { m_listener.Close(); }
        public void Dispose() { Stop(); }
    }

    public static Handle Start(string dir, int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        var thread = new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                Answer(dir, ctx);
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return new Handle { m_listener = listener };
    }

    static void Answer(string dir, HttpListenerContext ctx)
    {
        var req = ctx.Request;
        string line = req.HttpMethod + " " + req.Url.PathAndQuery;
        if (req.HasEntityBody)
        {
            string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
                line += " " + WebUtility.UrlDecode(pair);
        }
        Print(line);
        string path = req.Url.AbsolutePath.TrimStart('/');
        string file = path.EndsWith(".php") ? Path.Combine(dir, path.Substring(0, path.Length - 4) + "." + req.QueryString["do"] + ".json") : null;
        var res = ctx.Response;
        if (file != null && File.Exists(file))
        {
            byte[] bytes = File.ReadAllBytes(file);
            res.ContentType = "application/json; charset=utf-8";
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes, 0, bytes.Length);
        }
        else
            res.StatusCode = 404;
        res.Close();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 1 ? int.Parse(args[1]) : 8780;
        Start(args[0], port);
        Print("GameServer: " + args[0] + " on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
