// Stand-in for the game's leaderboard server (the real one can't be had here): a plain HTTP server on
// 127.0.0.1 that answers VelrinorBoard's five requests. Each is a POST of a url-encoded form whose field
// "request" holds JSON; the path ends in /api/parse, /sendscoreapi/parse, /fetchScoreAndRankApi/parse,
// /fetchscoreapi/parse or /updateuserapi/parse, after any base path. Players (device id, name, e-mail)
// and their scores per board (data.request_id, e.g. "YOUR_GAME_ID1") are kept in memory; boards rank
// the higher score first, an earlier score first on a tie. The all-time board keeps each player's best
// score, the 24-hour board the best score posted in the last 24 hours. Replies use the names that
// VelrinorBoard parses: ranks as "rank/players" strings, list rows as {"rank": number, "userName":
// string, "score": string}, and data.code "0000" on success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using System.Threading;

public class LeaderboardServer : IDisposable
{
    class Player { public string DeviceId, Name, Email = string.Empty; }

    class Entry
    {
        public long Best, BestSeq;
        public List<(DateTime At, long Score, long Seq)> Recent = new List<(DateTime, long, long)>();
    }

    static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static readonly string[] Endpoints =
        { "/api/parse", "/sendscoreapi/parse", "/fetchScoreAndRankApi/parse", "/fetchscoreapi/parse", "/updateuserapi/parse" };

    readonly object gate = new object();
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    readonly Dictionary<string, Dictionary<Player, Entry>> boards = new Dictionary<string, Dictionary<Player, Entry>>();
    long seq;
    int port;
    HttpListener listener;
    Thread thread;

    /// <summary>Port 0 picks a free loopback port when started.</summary>
    public LeaderboardServer(int port) { this.port = port; }

    public int Port { get { return port; } }

    /// <summary>Base address without a trailing slash, ready for VelrinorBoard.baseUrl.</summary>
    public string Url { get { return "http://127.0.0.1:" + port; } }

    /// <summary>When set, one line per request is written here.</summary>
    public TextWriter Log { get; set; }

    public void Start()
    {
        for (int attempt = 0; ; attempt++)
        {
            int p = port != 0 ? port : FreePort();
            HttpListener l = new HttpListener();
            l.Prefixes.Add("http://127.0.0.1:" + p + "/");
            try { l.Start(); }
            catch (HttpListenerException) when (port == 0 && attempt < 10) { l.Close(); continue; }
            port = p;
            listener = l;
            break;
        }
        thread = new Thread(Loop) { IsBackground = true, Name = "LeaderboardServer" };
        thread.Start();
    }

    public void Stop()
    {
        if (listener == null) return;
        listener.Close();
        thread.Join();
        listener = null;
    }

    public void Dispose() { Stop(); }

    static int FreePort()
    {
        TcpListener t = new TcpListener(IPAddress.Loopback, 0);
        t.Start();
        int p = ((IPEndPoint)t.LocalEndpoint).Port;
        t.Stop();
        return p;
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            try { Serve(ctx); }
            catch (Exception e) { if (Log != null) Log.WriteLine("error: " + e.Message); }
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath;
        string body;
        using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
        string endpoint = Endpoints.FirstOrDefault(e => path.EndsWith(e, StringComparison.Ordinal));
        int status = 200;
        JsonObject reply;
        if (ctx.Request.HttpMethod != "POST") { status = 405; reply = Error("1000", "POST a form with a request field", null); }
        else if (endpoint == null) { status = 404; reply = Error("1004", "unknown endpoint " + path, null); }
        else reply = Handle(endpoint, FormField(body, "request"));
        string text = reply.ToJsonString(Plain);
        if (Log != null) Log.WriteLine(ctx.Request.HttpMethod + " " + path + " -> " + text);
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    static string FormField(string body, string name)
    {
        foreach (string pair in body.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == name) return WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return null;
    }

    JsonObject Handle(string endpoint, string request)
    {
        JsonElement data;
        try { data = JsonDocument.Parse(request).RootElement.GetProperty("data"); }
        catch (Exception) { return Error("1000", "the form field request must hold JSON with a data object", null); }
        string requestId = Str(data, "request_id") ?? string.Empty;
        string deviceId = Str(data, "deviceId") ?? Str(Field(data, "device_info"), "deviceId");
        if (string.IsNullOrEmpty(deviceId)) return Error("1001", "no deviceId", requestId);
        deviceId = WebUtility.UrlDecode(deviceId); // VelrinorBoard sends it through WWW.EscapeURL
        JsonElement reqData = Field(Field(data, "request"), "data");

        lock (gate)
        {
            Player p;
            if (!players.TryGetValue(deviceId, out p))
            {
                p = new Player { DeviceId = deviceId, Name = "Player" + (players.Count + 1) };
                players[deviceId] = p;
            }
            JsonObject res = new JsonObject { ["deviceid"] = p.DeviceId };
            if (endpoint == "/sendscoreapi/parse")
            {
                long score;
                if (!long.TryParse(Str(reqData, "score"), out score)) return Error("1002", "score must be a whole number", requestId);
                Submit(requestId, p, score);
                var day = Ranked(requestId, true);
                res["scores"] = new JsonObject
                {
                    ["globalrank"] = RankOf(Ranked(requestId, false), p),
                    ["24hrsrank"] = RankOf(day, p),
                    ["5top24hrsPlayers"] = Rows(day, 1, 5),
                };
            }
            else if (endpoint == "/fetchScoreAndRankApi/parse")
            {
                var day = Ranked(requestId, true);
                res["rankedPlayers"] = new JsonObject
                {
                    ["globalrank"] = RankOf(Ranked(requestId, false), p),
                    ["24hrsrank"] = RankOf(day, p),
                    ["topRankedPlayers"] = Rows(day, 1, 5),
                };
            }
            else if (endpoint == "/fetchscoreapi/parse")
            {
                int from, to;
                if (!int.TryParse(Str(reqData, "startingrank"), out from) || !int.TryParse(Str(reqData, "endingrank"), out to))
                    return Error("1003", "startingrank and endingrank must be whole numbers", requestId);
                res["rankedPlayers"] = Rows(Ranked(requestId, true), from, to);
            }
            else
            {
                if (endpoint == "/updateuserapi/parse")
                {
                    string name = Str(reqData, "userName");
                    if (!string.IsNullOrWhiteSpace(name)) p.Name = name.Trim();
                    JsonElement email = Field(reqData, "email");
                    if (email.ValueKind == JsonValueKind.Array && email.GetArrayLength() > 0 && email[0].ValueKind == JsonValueKind.String)
                        p.Email = email[0].GetString().Trim();
                }
                JsonArray emails = new JsonArray();
                if (p.Email.Length > 0) emails.Add(p.Email);
                res["userprofile"] = new JsonObject { ["userName"] = p.Name, ["email"] = emails };
            }
            res["data"] = Data("0000", "success", requestId);
            return res;
        }
    }

    void Submit(string board, Player p, long score)
    {
        Dictionary<Player, Entry> entries;
        if (!boards.TryGetValue(board, out entries)) boards[board] = entries = new Dictionary<Player, Entry>();
        Entry e;
        long s = ++seq;
        if (!entries.TryGetValue(p, out e)) entries[p] = e = new Entry { Best = score, BestSeq = s };
        else if (score > e.Best) { e.Best = score; e.BestSeq = s; }
        e.Recent.Add((DateTime.UtcNow, score, s));
    }

    /// <summary>The board's players, best first: all-time bests, or the best of the last 24 hours.</summary>
    List<(Player P, long Score, long Seq)> Ranked(string board, bool daily)
    {
        var list = new List<(Player P, long Score, long Seq)>();
        Dictionary<Player, Entry> entries;
        if (!boards.TryGetValue(board, out entries)) return list;
        DateTime since = DateTime.UtcNow.AddHours(-24);
        foreach (var kv in entries)
        {
            if (!daily) { list.Add((kv.Key, kv.Value.Best, kv.Value.BestSeq)); continue; }
            kv.Value.Recent.RemoveAll(r => r.At < since);
            if (kv.Value.Recent.Count == 0) continue;
            var top = kv.Value.Recent.OrderByDescending(r => r.Score).ThenBy(r => r.Seq).First();
            list.Add((kv.Key, top.Score, top.Seq));
        }
        return list.OrderByDescending(x => x.Score).ThenBy(x => x.Seq).ToList();
    }

    /// <summary>"rank/players"; "-/players" when the player has no score on that board.</summary>
    static string RankOf(List<(Player P, long Score, long Seq)> ranked, Player p)
    {
        int i = ranked.FindIndex(x => x.P == p);
        return (i < 0 ? "-" : (i + 1).ToString()) + "/" + ranked.Count;
    }

    static JsonArray Rows(List<(Player P, long Score, long Seq)> ranked, int from, int to)
    {
        JsonArray rows = new JsonArray();
        for (int rank = Math.Max(from, 1); rank <= Math.Min(to, ranked.Count); rank++)
            rows.Add(new JsonObject { ["rank"] = rank, ["userName"] = ranked[rank - 1].P.Name, ["score"] = ranked[rank - 1].Score.ToString() });
        return rows;
    }

    static JsonObject Data(string code, string result, string requestId)
    {
        return new JsonObject { ["code"] = code, ["result"] = result, ["requestid"] = requestId ?? string.Empty };
    }

    static JsonObject Error(string code, string result, string requestId)
    {
        return new JsonObject { ["data"] = Data(code, result, requestId) };
    }

    static JsonElement Field(JsonElement e, string name)
    {
        JsonElement v;
        return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out v) ? v : default(JsonElement);
    }

    /// <summary>A string field, or a number field's text; null when absent.</summary>
    static string Str(JsonElement e, string name)
    {
        JsonElement v = Field(e, name);
        if (v.ValueKind == JsonValueKind.String) return v.GetString();
        if (v.ValueKind == JsonValueKind.Number) return v.GetRawText();
        return null;
    }
}

static class Program
{
    static int Main(string[] args)
    {
        int port;
        if (args.Length != 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
        {
            Console.Error.WriteLine("usage: dotnet run --project stubs/LeaderboardServer -- PORT   (0 picks a free port)");
            return 2;
        }
        LeaderboardServer server = new LeaderboardServer(port) { Log = Console.Out };
        server.Start();
        Console.WriteLine("listening on " + server.Url + "/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
