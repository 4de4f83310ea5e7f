// Stand-in, not the real servers: plays the hotel account server (/token, hotel/, basedata/,
// liveinfo/, vip/, protocolunit/, acct/) from its own seed.json, and the menu ordering server
// (the *.php addresses), keeping what it is sent in a folder per store. Clients reach it through
// http_proxy, so the addresses in the code stay as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace stubs
{
    public class StandIn
    {
        public readonly string DataFolder;
        public readonly List<JObject> Bills = new List<JObject>();
        private readonly JArray clients;
        private readonly Dictionary<string, JObject> tokens = new Dictionary<string, JObject>();
        private readonly HttpListener listener = new HttpListener();

        public StandIn(int port, string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            string seed = Path.Combine(Path.GetDirectoryName(new Uri(typeof(StandIn).Assembly.CodeBase).LocalPath), "seed.json");
            clients = (JArray)JObject.Parse(File.ReadAllText(seed))["clients"];
            listener.Prefixes.Add("http://+:" + port + "/");
        }

        static void Main(string[] args)
        {
            var standIn = new StandIn(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : "stubs-data");
            standIn.Start();
            Console.WriteLine("stand-in listening; keeps what it is sent in " + standIn.DataFolder);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    try
                    {
                        Handle(context);
                    }
                    catch (Exception ex)
                    {
                        Reply(context, 500, new JObject { ["Message"] = ex.Message });
                    }
                }
            }) { IsBackground = true }.Start();
        }

        private void Handle(HttpListenerContext context)
        {
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            string path = context.Request.Url.AbsolutePath;
            if (path.EndsWith(".php"))
                Menu(context, path.Substring(path.LastIndexOf('/') + 1), body.ToArray());
            else
                Hotel(context, path.ToLowerInvariant(), Encoding.UTF8.GetString(body.ToArray()));
        }

        private static void Reply(HttpListenerContext context, int status, JToken answer)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>A form body: name=value pairs joined by '&amp;', each part URL-encoded.</summary>
        private static Dictionary<string, string> Form(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string[] pair in body.Split('&').Select(p => p.Split(new[] { '=' }, 2)))
                form[WebUtility.UrlDecode(pair[0])] = WebUtility.UrlDecode(pair.Length > 1 ? pair[1] : "");
            return form;
        }

        private static JObject Error(string message)
        {
            return new JObject { ["Success"] = false, ["Message"] = message };
        }

        // ---- the hotel account server ----

        private static string Secret(JToken client)
        {
            var parts = new[] { (string)client["clientId"], (string)client["clientSecret"], (string)client["token"] };
            Array.Sort(parts, string.CompareOrdinal);
            byte[] hash = new SHA1Managed().ComputeHash(Encoding.ASCII.GetBytes(string.Concat(parts)));
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        private void Hotel(HttpListenerContext context, string path, string body)
        {
            if (path == "/token")
            {
                var form = Form(body);
                string id, secret, grant;
                form.TryGetValue("client_id", out id);
                form.TryGetValue("client_secret", out secret);
                form.TryGetValue("grant_type", out grant);
                JObject client = clients.Children<JObject>().FirstOrDefault(c => (string)c["clientId"] == id);
                if (client == null || grant != "client_credentials" || secret != Secret(client))
                {
                    Reply(context, 400, new JObject { ["error"] = "invalid_client" });
                    return;
                }
                string token = Guid.NewGuid().ToString("N");
                lock (tokens) tokens[token] = client;
                Reply(context, 200, new JObject { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = "7200" });
                return;
            }
            string bearer = (context.Request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
            JObject caller;
            lock (tokens) tokens.TryGetValue(bearer, out caller);
            if (caller == null)
            {
                Reply(context, 401, new JObject { ["Message"] = "Authorization has been denied for this request." });
                return;
            }
            JObject request = JObject.Parse(body);
            var hotels = caller["hotels"].Children<JObject>();
            JObject hotel = hotels.FirstOrDefault(h => (string)h["HotelID"] == (string)request["HotelID"]);
            JToken answer;
            switch (path)
            {
                case "/hotel/getlist":
                    int size = (int)request["PageSize"], index = (int)request["PageIndex"];
                    answer = new JArray(hotels.Skip((index - 1) * size).Take(size).Select(h => new JObject { ["HotelID"] = h["HotelID"], ["HotelName"] = h["HotelName"] }));
                    break;
                case "/basedata/getroomlist":
                    answer = hotel == null ? Error("酒店不存在") : (JToken)new JArray(hotel["rooms"].Select(r => new JObject { ["RoomId"] = r["RoomId"], ["RoomNo"] = r["RoomNo"] }));
                    break;
                case "/liveinfo/getliveroominfo":
                    JToken room = hotel?["rooms"].FirstOrDefault(r => (string)r["RoomNo"] == (string)request["RoomNo"] && (string)r["OrderId"] != "");
                    answer = room == null ? Error("该房间没有在住订单") : new JObject { ["OrderId"] = room["OrderId"], ["RoomId"] = room["RoomId"], ["RoomNo"] = room["RoomNo"] };
                    break;
                case "/vip/get":
                    JToken vip = hotels.SelectMany(h => h["vips"]).FirstOrDefault(v => (string)v["CHECKID"] == (string)request["CHECKID"]);
                    answer = vip == null ? Error("会员卡不存在") : new JObject { ["VipID"] = vip["VipID"], ["CHECKID"] = vip["CHECKID"] };
                    break;
                case "/protocolunit/getlist":
                    answer = new JArray(hotel == null ? new JToken[0] : hotel["units"].Where(u => (string)u["CHECKID"] == (string)request["CHECKID"]).ToArray());
                    break;
                case "/acct/addroombilldetailed":
                    answer = Bill(hotel, request, "rooms", r => (string)r["OrderId"] != "" && (string)r["OrderId"] == (string)request["OrderId"] && (string)r["RoomId"] == (string)request["RoomId"], "订单或房间不对");
                    break;
                case "/acct/addvipcardbilldetailed":
                    answer = Bill(hotel, request, "vips", v => (string)v["VipID"] == (string)request["VipID"], "会员卡不存在");
                    break;
                case "/acct/addprotocolunitbilldetailed":
                    answer = Bill(hotel, request, "units", u => (string)u["PID"] == (string)request["PID"], "协议单位不存在");
                    break;
                default:
                    Reply(context, 404, Error("没有这个接口"));
                    return;
            }
            Reply(context, (answer as JObject)?["Success"]?.ToObject<bool>() == false ? 400 : 200, answer);
        }

        /// <summary>Records a bill against a room, VIP card or protocol unit of the caller's hotel.</summary>
        private JObject Bill(JObject hotel, JObject request, string list, Func<JToken, bool> isTarget, string notFound)
        {
            decimal amount;
            if (hotel == null)
                return Error("酒店不存在");
            if (!hotel[list].Any(isTarget))
                return Error(notFound);
            if (string.IsNullOrEmpty((string)request["ItemCode"]))
                return Error("没有项目代码");
            if (!decimal.TryParse((string)request["Amount"], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out amount) || amount <= 0)
                return Error("金额不对");
            lock (Bills)
            {
                var bill = new JObject { ["Success"] = true, ["BillID"] = "B" + (Bills.Count + 1) };
                bill.Merge(request);
                Bills.Add(bill);
                Directory.CreateDirectory(DataFolder);
                File.WriteAllText(Path.Combine(DataFolder, "bills.json"), JsonConvert.SerializeObject(Bills, Formatting.Indented));
                return bill;
            }
        }

        // ---- the menu ordering server ----

        private void Menu(HttpListenerContext context, string script, byte[] body)
        {
            string contentType = context.Request.ContentType ?? "";
            string store, file;
            if (contentType.StartsWith("multipart/form-data"))
            {
                // A picture from WebClient.UploadFile: one part named "file" with its file name.
                string raw = Encoding.GetEncoding(28591).GetString(body);
                string boundary = "\r\n--" + contentType.Substring(contentType.IndexOf("boundary=") + 9);
                int name = raw.IndexOf("filename=\"") + 10;
                int start = raw.IndexOf("\r\n\r\n", name) + 4;
                int end = raw.IndexOf(boundary, start);
                store = context.Request.QueryString["id"];
                file = raw.Substring(name, raw.IndexOf('"', name) - name);
                file = file.Substring(Math.Max(file.LastIndexOf('\\'), file.LastIndexOf('/')) + 1);
                if (name < 10 || end < 0 || string.IsNullOrEmpty(store) || file == "")
                {
                    Reply(context, 200, new JObject { ["returncode"] = "10001" });
                    return;
                }
                Keep(store, file, body.Skip(start).Take(end - start).ToArray());
                Reply(context, 200, new JObject { ["returncode"] = "10013" });
                return;
            }
            var form = Form(Encoding.UTF8.GetString(body));
            string shop;
            form.TryGetValue("SHOPID", out shop);
            string field = form.Keys.FirstOrDefault(k => k != "SHOPID") ?? "", value = field == "" ? "" : form[field];
            // Which form field each address takes, and the member that each item of its list has.
            string wanted = script == "sendorder.php" || (script == "senddish.php" && shop != null) ? "jsonstr DishNo"
                : script == "dishtypesmall.php" ? "jsonstr2 TypeId"
                : script == "dishtype.php" ? (shop != null ? "jsonstr TypeId" : "jsonstr1 TypeNo")
                : script == "getupload.php" ? "id" : "";
            string[] want = wanted.Split(' ');
            JArray list = null;
            if (field == want[0] && want.Length == 2)
            {
                try { list = JArray.Parse(value); } catch (JsonException) { }
            }
            bool kept = field == want[0] && (want.Length == 1 ? value != "" : list != null && list.All(item => item is JObject && item[want[1]] != null));
            if (kept && list != null)
            {
                store = shop ?? (string)list.FirstOrDefault()?["restid"] ?? "unknown";
                Keep(store, script.Replace(".php", "-" + field + ".json"), Encoding.UTF8.GetBytes(value));
            }
            Reply(context, 200, new JObject { ["returncode"] = kept ? "10013" : "10001" });
        }

        private void Keep(string store, string file, byte[] content)
        {
            string folder = Path.Combine(DataFolder, store);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, file), content);
        }
    }
}
