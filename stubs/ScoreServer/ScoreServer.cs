// Stand-in for the game's server: keeps the high-score records in memory and serves the news feeds
// read at its start from a tab-separated file (title, content, language as in
// Language.LanguageIDinDB). Usage: ScoreServer PORT [FEEDFILE]; it listens on 127.0.0.1.
//   GET /add?name=N&score=S        a new record; answers its id
//   GET /update?id=I&name=N&score=S the record of that id
//   GET /best                      the five best, "name<TAB>score" a line, best first
//   GET /feeds                     the feed file's lines
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class ScoreServer
{
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args.Length > 1 ? args[1] : null);
        Console.WriteLine("Score server on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string feedFile)
    {
        string feeds = feedFile == null ? string.Empty : File.ReadAllText(feedFile);
        List<KeyValuePair<string, double>> records = new List<KeyValuePair<string, double>>();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                Answer(context, records, feeds);
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, List<KeyValuePair<string, double>> records, string feeds)
    {
        var query = context.Request.QueryString;
        string answer = null;
        double score;
        int id;
        bool scored = double.TryParse(query["score"], NumberStyles.Float, CultureInfo.InvariantCulture, out score) && query["name"] != null;
        switch (context.Request.Url.AbsolutePath)
        {
            case "/add":
                if (scored)
                {
                    records.Add(new KeyValuePair<string, double>(query["name"], score));
                    answer = records.Count.ToString(CultureInfo.InvariantCulture);
                }
                break;
            case "/update":
                if (scored && int.TryParse(query["id"], out id) && id >= 1 && id <= records.Count)
                {
                    records[id - 1] = new KeyValuePair<string, double>(query["name"], score);
                    answer = "ok";
                }
                break;
            case "/best":
                answer = string.Concat(records.OrderByDescending(r => r.Value).Take(5)
                    .Select(r => r.Key + "\t" + r.Value.ToString(CultureInfo.InvariantCulture) + "\n"));
                break;
            case "/feeds":
                answer = feeds;
                break;
        }
        context.Response.StatusCode = answer == null ? 400 : 200;
        byte[] body = Encoding.UTF8.GetBytes(answer ?? "bad request");
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
