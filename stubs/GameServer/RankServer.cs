// Stand-in for the game's web rank server, serving on 127.0.0.1 what OptionScript asks of it:
//   .../member/info.php       register a device's score: "-1" for a device with no account,
//                             "1,rank,nick,best" for one with an account, "0" on bad input;
//   ..._FBRank_insert.php     store a Facebook id's score;
//   ..._FBRank_Friends.php    the scores of the posted ids, as "count<br>id score<br>...";
//   .../rank/best.php         the devices' best scores, best first, as "500,100,20".
// Ranks are computed from the scores it was sent. Accounts (device id and nickname) are given to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public class RankServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> accounts;
        readonly Dictionary<string, int> deviceBest = new Dictionary<string, int>();
        readonly Dictionary<string, int> friendScores = new Dictionary<string, int>();

        public RankServer(int port, Dictionary<string, string> accounts)
        {
            this.accounts = accounts;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop() { listener.Close(); }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string reply;
                lock (this) reply = Answer(context.Request.Url.AbsolutePath, Form(context.Request));
                byte[] body = Encoding.UTF8.GetBytes(reply ?? "");
                context.Response.StatusCode = reply == null ? 404 : 200;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static Dictionary<string, string> Form(HttpListenerRequest request)
        {
            string text = new StreamReader(request.InputStream).ReadToEnd();
            return text.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
        }

        public string Answer(string path, Dictionary<string, string> form)
        {
            if (path.EndsWith("/member/info.php")) return Register(form);
            if (path.EndsWith("/rank/best.php")) return string.Join(",", deviceBest.Values.OrderByDescending(v => v));
            if (path.EndsWith("_FBRank_insert.php"))
            {
                if (!form.TryGetValue("id", out string id) || !form.TryGetValue("score", out string s) || !int.TryParse(s, out int score)) return "0";
                friendScores[id] = score;
                return "1";
            }
            if (path.EndsWith("_FBRank_Friends.php"))
            {
                if (!form.TryGetValue("count", out string c) || !int.TryParse(c, out int count)) return "error";
                List<string> lines = Enumerable.Range(1, count).Select(i => form.TryGetValue("id" + i, out string id) ? id : null)
                    .Where(id => id != null && friendScores.ContainsKey(id)).Select(id => id + " " + friendScores[id]).ToList();
                return lines.Count + string.Concat(lines.Select(l => "<br>" + l));
            }
            return null;
        }

        string Register(Dictionary<string, string> form)
        {
            if (!form.TryGetValue("d_num", out string device) || device == "" || !form.TryGetValue("Score", out string s) || !int.TryParse(s, out int score))
                return "0";
            if (!accounts.ContainsKey(device)) return "-1";
            deviceBest[device] = Math.Max(score, deviceBest.TryGetValue(device, out int best) ? best : 0);
            int rank = 1 + deviceBest.Count(p => p.Value > deviceBest[device]);
            return "1," + rank + "," + accounts[device] + "," + deviceBest[device];
        }
    }
}
