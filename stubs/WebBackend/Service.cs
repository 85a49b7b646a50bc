// Stand-in for the game's PHP web service: accounts, activity, games played, shield and gun picks, the
// server list and friends, kept in memory, over HttpListener on 127.0.0.1. Each page answers from the
// form fields posted to it and to the pages before it. Run: dotnet run --project stubs/WebBackend -- 8090
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace WebBackend
{
    public class Account
    {
        public string Password, Email, Activity = "offline";
        public int GamesPlayed;
    }

    public class GameServer
    {
        public string Name;
        public int Port, Players;
    }

    public class Service : IDisposable
    {
        // The game servers' ports, in the order AccountDetails knows them.
        static readonly int[] Ports = { 8888, 8886, 8885, 8884, 8883, 8882, 8782, 8783, 8784, 8785, 8786, 8788, 8682, 8683, 8684, 8685, 8686, 8688 };
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public readonly List<GameServer> Servers = new List<GameServer>();
        public readonly Dictionary<string, int> ShieldPicks = new Dictionary<string, int>(), GunPicks = new Dictionary<string, int>();
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        public Service(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                var form = new Dictionary<string, string>();
                foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split('=', 2);
                    form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
                }
                string reply;
                lock (this) reply = Page(ctx.Request.Url.AbsolutePath.Trim('/'), form);
                if (reply == null) ctx.Response.StatusCode = 404;
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        Account Find(string name)
        {
            Account a;
            return name != null && Accounts.TryGetValue(name.Trim('@', '~'), out a) ? a : null;
        }

        static void Count(Dictionary<string, int> picks, string key)
        {
            int n;
            picks.TryGetValue(key, out n);
            picks[key] = n + 1;
        }

        string Page(string page, Dictionary<string, string> f)
        {
            Func<string, string> F = k => f.TryGetValue(k, out string v) ? v : "";
            Account a = Find(F("usernamePost")) ?? Find(F("playerName"));
            GameServer server = Servers.Find(s => s.Name == F("serverPost"));
            switch (page)
            {
                case "Login.php":
                    if (a == null) return "user not found";
                    if (a.Password != F("passwordPost")) return "password incorrect";
                    if (a.Activity != "offline") return "user logged";
                    return "login success" + F("usernamePost");
                case "InsertUser.php":
                    if (a != null) return "Name Exists";
                    Accounts[F("usernamePost")] = new Account { Password = F("passwordPost"), Email = F("emailPost") };
                    return "User Created";
                case "Activity.php":
                    if (a != null && a.Activity == F("cActPost")) a.Activity = F("actPost");
                    return "";
                case "Activity2.php":
                    if (a != null) a.Activity = F("actPost");
                    return "";
                case "GetGamesPlayed.php":
                    return a == null ? "0" : a.GamesPlayed.ToString();
                case "GamesPlayed.php":
                    if (a != null) a.GamesPlayed++;
                    return "";
                case "ShieldData.php":
                    Count(ShieldPicks, F("shieldPost"));
                    return "";
                case "GunData.php":
                    Count(GunPicks, F("gunPost"));
                    return "";
                case "Server.php":
                    Servers.Add(new GameServer { Name = F("nameserverPost"), Port = int.Parse(F("portPost")) });
                    return "";
                case "RemoveServer.php":
                    Servers.RemoveAll(s => s.Name == F("nameserverPost") && s.Port.ToString() == F("portPost"));
                    return "Server Removed";
                case "PlayerCount.php":
                case "PlayerCount2.php":
                    if (server != null) server.Players += page == "PlayerCount.php" ? 1 : -1;
                    return "";
                case "GetServers.php":
                    return string.Join("^", Servers.Select(s => s.Port + "~" + s.Name + "~" + s.Players));
                case "PickPort.php":
                    return Ports.First(p => !Servers.Any(s => s.Port == p)).ToString();
                case "PickName.php":
                    for (int n = 1; ; n++)
                    {
                        string name = "2v2 CTF - US East " + n.ToString("00");
                        if (!Servers.Any(s => s.Name == name)) return name;
                    }
                case "Friends.php":
                    return string.Join("^", Accounts.Where(p => p.Value != a).Select(p => p.Key + "~" + p.Value.Activity));
            }
            return null;
        }

        public void Dispose() { listener.Close(); }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            new Service(port);
            Console.WriteLine("Web service stand-in on http://127.0.0.1:" + port);
            Task.Delay(-1).Wait();
        }
    }
}
