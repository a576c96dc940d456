// Stand-in for the game's server: a plain HTTP server on a loopback address and port given at its
// start. It keeps its tables in memory, seeds a little master data (store lineups, prize list,
// banned words, the current period) and does the real work of each request that DBAccessManager
// sends (form fields in, JSON out). It also serves the asset bundle that AssetBundleManager downloads.
// Start: dotnet run --project stubs/GameServer -- <address> <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
    /// <summary>
    /// Start runs one background thread that takes requests one after another. Handle reads the
    /// body as URL-encoded form fields and lets Answer pick the reply by the trimmed path while
    /// holding a lock. When a data file was given, it rewrites all three player tables to that file
    /// under the same lock. A byte array reply is sent as it is, a string as UTF-8 text, and any
    /// other value as JSON with fields included. A KeyNotFoundException, such as an unknown path or
    /// user id, gives status 404, and any other exception gives 400, with the exception message as
    /// the body.
    /// </summary>
    public class User
    {
        public int UserId;
        public string UserName = string.Empty;
        public int StudyLevel = 1, StudyPoint, Juwel, StarCount, StudyBonusCount;
        public bool LoginFlg;
        public string CreateDate, UpdateDate;
        public int VoteCount = 10, BgmSetting;
        public string LoginDate = string.Empty;
    }

    public class Item
    {
        public string ItemType, ItemId, ItemName;
        public int Price, ReleaseLevel = 1;
        public Item(string type, string id, string name, int price) { ItemType = type; ItemId = id; ItemName = name; Price = price; }
    }

    public class Possession { public int UserId; public string ItemType, ItemId; }

    public class Entry
    {
        public int Period, Rank, UserId;
        public string UserName, Hair, Eye, Skin, Tops, Bottoms, Socks, Shoes, Accesary1, Accesary2, Accesary3;
        public int VoteCount, EntryCount;
        public bool RewardFlg;
    }

    public class GameServer
    {
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();

        public readonly List<User> Users = new List<User>();
        public readonly List<Possession> Possessions = new List<Possession>();
        public readonly List<Entry> Entries = new List<Entry>();
        public readonly Dictionary<string, List<Item>> Lineups = new Dictionary<string, List<Item>>
        {
            ["hair"] = new List<Item> { new Item("hair", "0002", "ふんわりボブ", 300), new Item("hair", "0003", "ツインテール", 500) },
            ["dress"] = new List<Item> { new Item("onepiece", "0001", "はなのワンピース", 800), new Item("onepiece", "0002", "ほしのワンピース", 1200) },
            ["socks"] = new List<Item> { new Item("socks", "0002", "しろいくつした", 200), new Item("socks", "0003", "しましまくつした", 300) },
            ["shoes"] = new List<Item> { new Item("shoes", "0002", "あかいくつ", 400), new Item("shoes", "0003", "ブーツ", 900) },
            ["socks2"] = new List<Item> { new Item("socks", "0004", "ハイソックス", 350), new Item("socks", "0005", "レースのくつした", 450) },
            ["shoes2"] = new List<Item> { new Item("shoes", "0004", "サンダル", 500), new Item("shoes", "0005", "スニーカー", 600) },
            ["hair2"] = new List<Item> { new Item("accesary", "0001", "リボン", 250), new Item("accesary", "0002", "カチューシャ", 350) },
            ["eye"] = new List<Item> { new Item("eye", "0001", "あおいひとみ", 300), new Item("eye", "0002", "みどりのひとみ", 300) },
            ["dress2"] = new List<Item> { new Item("tops", "0002", "ブラウス", 500), new Item("bottoms", "0002", "スカート", 500) },
        };
        public readonly List<Item> Prizes = new List<Item>
        {
            new Item("hair", "0004", "ロングヘア", 0), new Item("onepiece", "0003", "ドレス", 0), new Item("shoes", "0006", "ガラスのくつ", 0)
        };
        public readonly List<string> DirtyWords = new List<string> { "ばか", "あほ", "しね" };
        /// <summary>Today as the server sees it (the host may move it).</summary>
        public Func<DateTime> Now = () => DateTime.Now;

        public string Url { get; }
        readonly string dataFile;

        class Tables { public List<User> Users; public List<Possession> Possessions; public List<Entry> Entries; }

        /// <summary>With a data file, the player tables are read from it at the start and written after each request.</summary>
        public GameServer(string address, int port, string dataFile = null)
        {
            Url = "http://" + address + ":" + port + "/";
            listener.Prefixes.Add(Url);
            this.dataFile = dataFile;
            if (dataFile == null || !File.Exists(dataFile)) return;
            var saved = JsonSerializer.Deserialize<Tables>(File.ReadAllText(dataFile), json);
            Users.AddRange(saved.Users);
            Possessions.AddRange(saved.Possessions);
            Entries.AddRange(saved.Entries);
        }

        public static void Main(string[] args)
        {
            var server = new GameServer(args.Length > 0 ? args[0] : "127.0.0.1", args.Length > 1 ? int.Parse(args[1]) : 8080,
                args.Length > 2 ? args[2] : null);
            server.Start();
            Console.WriteLine("Game server stand-in at " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch { return; }
                    Handle(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Close();

        void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = System.Web.HttpUtility.ParseQueryString(body);
            int status = 200;
            byte[] output;
            try
            {
                object result;
                lock (gate)
                {
                    result = Answer(path, form);
                    if (dataFile != null)
                        File.WriteAllText(dataFile, JsonSerializer.Serialize(new Tables { Users = Users, Possessions = Possessions, Entries = Entries }, json));
                }
                output = result is byte[] b ? b : Encoding.UTF8.GetBytes(result as string ?? JsonSerializer.Serialize(result, json));
            }
            catch (KeyNotFoundException e) { status = 404; output = Encoding.UTF8.GetBytes(e.Message); }
            catch (Exception e) { status = 400; output = Encoding.UTF8.GetBytes(e.Message); }
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(output, 0, output.Length);
            context.Response.Close();
        }

        string Today => Now().ToString("yyyy-MM-dd");

        User FindUser(int id) => Users.FirstOrDefault(u => u.UserId == id) ?? throw new KeyNotFoundException("no user " + id);

        User Current(User u)
        {
            u.LoginFlg = u.LoginDate == Today;
            return u;
        }

        object Answer(string path, System.Collections.Specialized.NameValueCollection form)
        {
            int Int(string key) => int.Parse(form[key] ?? throw new ArgumentException("missing " + key));
            switch (path)
            {
                case "assetbundle":
                    return Encoding.UTF8.GetBytes("asset bundle stand-in");
                case "user/insert":
                    var user = new User { UserId = Users.Count == 0 ? 1 : Users.Max(u => u.UserId) + 1, CreateDate = Today, UpdateDate = Today };
                    Users.Add(user);
                    foreach (string type in new[] { "hair", "tops", "bottoms", "socks", "shoes" })
                        Possessions.Add(new Possession { UserId = user.UserId, ItemType = type, ItemId = "0001" });
                    return Current(user);
                case "user/get":
                    return Current(FindUser(Int("UserId")));
                case "user/update":
                case "user/login":
                    var posted = JsonSerializer.Deserialize<User>(form["UserData"], json);
                    var stored = FindUser(posted.UserId);
                    posted.LoginDate = posted.LoginFlg || path == "user/login" ? Today : stored.LoginDate;
                    posted.UpdateDate = Today;
                    Users[Users.IndexOf(stored)] = posted;
                    return "ok";
                case "dirtyword":
                    return DirtyWords.Select(w => new Dictionary<string, string> { ["Keyword"] = w }).ToList();
                case "lineup":
                    return Lineups.TryGetValue(form["Lineup"] ?? string.Empty, out var lineup) ? lineup : new List<Item>();
                case "prize":
                    return Prizes;
                case "period":
                    var now = Now();
                    var from = new DateTime(now.Year, now.Month, 1);
                    return new Dictionary<string, object>
                    {
                        ["Period"] = (now.Year - 2000) * 12 + now.Month,
                        ["PeriodFrom"] = from.ToString("yyyy-MM-dd"),
                        ["PeriodTo"] = from.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd")
                    };
                case "possession/insert":
                    var owned = new Possession { UserId = FindUser(Int("UserId")).UserId, ItemType = form["ItemType"], ItemId = form["ItemId"] };
                    if (!Possessions.Any(p => p.UserId == owned.UserId && p.ItemType == owned.ItemType && p.ItemId == owned.ItemId))
                        Possessions.Add(owned);
                    return "ok";
                case "possession/list":
                    int holder = Int("UserId");
                    return Possessions.Where(p => p.UserId == holder).Select(p => new Dictionary<string, string> { ["ItemType"] = p.ItemType, ["ItemId"] = p.ItemId }).ToList();
                case "entry/insert":
                    var entry = JsonSerializer.Deserialize<Entry>(form["EntryData"], json);
                    FindUser(entry.UserId);
                    Entries.RemoveAll(e => e.UserId == entry.UserId && e.Period == entry.Period);
                    entry.VoteCount = 0;
                    Entries.Add(entry);
                    return "ok";
                case "entry/delete":
                    int leaver = Int("UserId"), period = Int("Period");
                    Entries.RemoveAll(e => e.UserId == leaver && e.Period == period);
                    return "ok";
                case "entry/list":
                    int entrant = Int("UserId");
                    return Entries.Where(e => e.UserId == entrant).ToList();
                case "rank":
                    int me = Int("UserId"), term = Int("Period");
                    var mine = Entries.FirstOrDefault(e => e.UserId == me && e.Period == term);
                    if (mine == null) return new Dictionary<string, string> { ["MyRank"] = string.Empty, ["MyVote"] = "0" };
                    int rank = 1 + Entries.Count(e => e.Period == term && e.VoteCount > mine.VoteCount);
                    return new Dictionary<string, string> { ["MyRank"] = rank.ToString(), ["MyVote"] = mine.VoteCount.ToString() };
                default:
                    throw new KeyNotFoundException("unknown request " + path);
            }
        }
    }
}
