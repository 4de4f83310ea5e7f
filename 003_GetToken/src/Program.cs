/*
 * Runs one hotel-system API operation per launch, choosing it from a mode value in a shared
 * registry key and writing results back into that key. Main reads the mode and calls one routine.
 * Each routine reads its inputs (hotel ID, amount, room or check ID) from the key, builds a
 * request object and creates a fresh HttpClient. It then calls GetAccessToken to put a bearer
 * token on that client and posts JSON synchronously. Routines other than getlist store the raw
 * reply body in the jkfh value. The czfk mode stores the hotelid value that every other mode
 * reads, so it must have run first.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Microsoft;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;


namespace GetToken
{
    /// <summary>
    /// Shape of the token endpoint's JSON reply; every field is kept as a string, and the
    /// JsonProperty names map keys with leading dots such as ".issued" onto plain property names.
    /// </summary>
    [Serializable]
    public class AccessTokenResult
    {
        [JsonProperty("access_token")]
        public string access_token { get; set; }

        [JsonProperty("HotelID")]
        public string HotelID { get; set; }

        [JsonProperty("token_type")]
        public string token_type { get; set; }

        [JsonProperty("expires_in")]
        public string expires_in { get; set; }

        [JsonProperty("refresh_token")]
        public string refresh_token { get; set; }

        [JsonProperty(".refresh")]
        public string refresh { get; set; }

        [JsonProperty(".issued")]
        public string issued { get; set; }

        [JsonProperty(".expires")]
        public string expires { get; set; }

        /// <summary>
        /// Parses issued with DateTime.Parse under the current culture, returning null for a null,
        /// empty or unparsable value, so reading this property never throws.
        /// </summary>
        public DateTime? issued_DT
        {
            get
            {
                if (string.IsNullOrEmpty(issued))
                {
                    return null;
                }

                try
                {
                    return DateTime.Parse(issued);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same parsing rules as issued_DT, applied to expires.
        /// </summary>
        public DateTime? expires_DT
        {
            get
            {
                if (string.IsNullOrEmpty(expires))
                {
                    return null;
                }

                try
                {
                    return DateTime.Parse(expires);
                }
                catch
                {
                    return null;
                }
            }
        }
    }
    class Program
    {
        /// <summary>
        /// Each routine replaces this with a new instance before asking for a token, because
        /// GetAccessToken sets the Authorization header on whatever instance the field holds at
        /// that moment.
        /// </summary>
        private static HttpClient httpClient = new HttpClient();
        /// <summary>
        /// Holds the result of the most recent GetAccessToken call made by a routine.
        /// </summary>
        private static AccessTokenResult accessToken;
        
        static void Main(string[] args) {
            // Opened writable because routines store results in this key; if the key is absent
            // OpenSubKey returns null and the next line throws.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            string cllx = key.GetValue("zxyjk_cllx").ToString();
            // Matching is exact and case-sensitive; a mode matching none of the five values sends
            // no request and writes nothing.
            if (cllx == "zjfz") {
                zjfz();
            }
            if (cllx == "czfk")
            {
               getlist();
            }
            if (cllx == "xydwgz")
            {
                xydwgz();
            }
            if (cllx == "czxf")
            {
                czxf();
            }
            if (cllx == "fjlb")
            {
                fjlb();
            }
        }

        #region "获取Access Token"

        /// <summary>
        /// 获取Access Token
        /// </summary>
        /// <returns></returns>
        static AccessTokenResult GetAccessToken() {
            DateTime now = DateTime.Now;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            string APP_Key = key.GetValue("clientId").ToString();
            string SECRET = key.GetValue("clientSecret").ToString();
            string sign = key.GetValue("token").ToString();

            httpClient = httpClient ?? new HttpClient();
            string timestamp = DateTimeUtil.ConvertToUnixTimestamp(now).ToString();
            string signature = string.Empty;

            //将需要加密的参数加入集合
            ArrayList arr = new ArrayList();
            // All three credentials must be present as registry values, since ToString on a
            // missing value throws before any request is made.
            arr.Add(APP_Key);
            arr.Add(SECRET);
            arr.Add(sign);


            //集合按照字母排序
            arr.Sort(new DictionarySort());

            // With sorted values "a", "a9", "b1", the concatenation is "aa9b1", so the result does
            // not depend on the order of the Add calls.
            string hash = "";
            for (int i = 0; i < arr.Count; i++)
            {
                hash += arr[i];
            }

            //创建加密服务提供程序对象，为了确保跨平台的兼容性，需要使用具体类，而不是抽象类
            SHA1 sha = new SHA1CryptoServiceProvider();

            //交换字节数组和字符字符串，定义byte数组，用来存储最终的字节数组
            ASCIIEncoding enc = new ASCIIEncoding();

            // ASCII encoding turns any non-ASCII character into '?', so such characters in the
            // credentials all hash the same.
            byte[] myByte = enc.GetBytes(hash);

            //计算哈希值（加密）
            byte[] newByte = sha.ComputeHash(myByte);

            //将哈希值转换为十六进制字符串
            signature = BitConverter.ToString(newByte).Replace("-", "");
            // The 20-byte SHA-1 digest becomes 40 lowercase hex characters once the dashes from
            // BitConverter are removed.
            signature = signature.ToLower();
            // The computed signature, not the raw secret, is sent as client_secret alongside the
            // plain client ID.
            var values = new Dictionary<string, string>
            {
                { "client_id", APP_Key},
                { "client_secret", signature},
                { "grant_type", "client_credentials" }
            };

            // Result blocks until the response arrives; the status code is not checked, so an
            // error body is deserialized like a success body.
            var response = httpClient.PostAsync("http://open.api.ccshis.com/token", new FormUrlEncodedContent(values));
            Task<string> reply = response.Result.Content.ReadAsStringAsync();
            // A local that shadows the static field, so callers must assign the return value
            // themselves; a JSON null body yields null and leaves the header unchanged.
            AccessTokenResult accessToken = JsonConvert.DeserializeObject<AccessTokenResult>(reply.Result);
            if (accessToken != null)
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken.access_token);
            }
            return accessToken;
        }
        #endregion

        #region "查询酒店ID"
        /// <summary>
        /// Looks up the hotel list and stores the first hotel's ID as hotelid for the other modes;
        /// a new client is created before the token so the bearer header lands on the client used
        /// below.
        /// </summary>
        static string getlist()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            #region "获取token"
            accessToken = GetAccessToken();
            #endregion

            #region "获取酒店ID"
            var values = new HotelListRequest(2, 1);
            string param = JsonConvert.SerializeObject(values);
            var response = httpClient.PostAsync("http://open.api.ccshis.com/hotel/getlist", new StringContent(param, Encoding.UTF8, "application/json"));
            Task<string> reply = response.Result.Content.ReadAsStringAsync();
            string text = reply.Result;
            // The list is cut out of the raw text: for {"Data":[{"HotelID":"A"}]} start is 9 (the
            // "{"), end is 22, and the length 15 takes characters 9 to 23, giving {"HotelID":"A"}.
            int start = text.IndexOf("[{") + 1;
            int end = text.IndexOf("}]") - 1;
            // An empty list such as [] contains neither marker, so start is 0, end is -2 and the
            // length is 0, which gives the empty string tested next.
            string items = text.Substring(start, end - start + 2);
            //取列表中的第一条，空集合时酒店ID为空
            string HotelID = items == "" ? "" : (string)Newtonsoft.Json.Linq.JArray.Parse("[" + items + "]")[0]["HotelID"];
            // An empty list stores an empty hotelid, which later requests will carry as their
            // hotel ID.
            key.SetValue("hotelid", HotelID);
            #endregion

            return HotelID;
        }



        #endregion

        #region "查询房号列表"
        /// <summary>
        /// Fetches the room list for the stored hotel and saves the raw reply text into jkfh
        /// without parsing it.
        /// </summary>
        static void fjlb()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            string HotelID = key.GetValue("hotelid").ToString();//酒店ID
            var values = new RoomListRequest(HotelID);
            string param = JsonConvert.SerializeObject(values);
            httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            #region "获取token"
            accessToken = GetAccessToken();
            #endregion

            #region "检查房间"
            var response = httpClient.PostAsync("http://open.api.ccshis.com/basedata/getroomlist", new StringContent(param, Encoding.UTF8, "application/json"));
            Task<string> reply = response.Result.Content.ReadAsStringAsync();
            #endregion

            #region "录入注册表"
            key.SetValue("jkfh", reply.Result);
            #endregion
        }
        #endregion
        #region "获取订单ID及房间ID"
        /// <summary>
        /// Reads sle_1 as a room number and returns the live stay's OrderId and RoomId in that
        /// order, which zjfz reads as indexes 0 and 1; fields missing from the top-level reply
        /// object come back as null entries.
        /// </summary>
        static List<string> hqfj() {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            string fh = key.GetValue("sle_1").ToString();//房号
            var values = new LiveRoomInfoRequest(key.GetValue("hotelid").ToString(), fh);
            string param = JsonConvert.SerializeObject(values);
            httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            #region "获取token"
            accessToken = GetAccessToken();
            #endregion
            var response = httpClient.PostAsync("http://open.api.ccshis.com/liveinfo/getliveroominfo", new StringContent(param, Encoding.UTF8, "application/json"));
            Task<string> reply = response.Result.Content.ReadAsStringAsync();
            var obj = Newtonsoft.Json.Linq.JObject.Parse(reply.Result);
            string OrderId = (string)obj["OrderId"];
            string RoomId = (string)obj["RoomId"];
            List<string> inlist = new List<string>();
            inlist.Add(OrderId);
            inlist.Add(RoomId);
            return inlist;
        }
            #endregion
       
        #region "增加房租"
        /// <summary>
        /// Posts a room charge of the registry Amount; hqfj runs first with its own client and
        /// token, then this routine makes another client and token, so one call requests two
        /// tokens.
        /// </summary>
        static void zjfz()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
                string amount = key.GetValue("Amount").ToString();//金额
                List<string> inlist = hqfj();
                var values = new RoomBillRequest(
              key.GetValue("hotelid").ToString(),//酒店ID
              "02.03",//房租02.0前三填03
              amount,//Amount
              inlist[0],//orderid
              inlist[1] //roomid
              );
                string param = JsonConvert.SerializeObject(values);
                httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                #region "获取token"
                accessToken = GetAccessToken();
                #endregion

                #region "增加房租"
                var response = httpClient.PostAsync("http://open.api.ccshis.com/acct/addroombilldetailed", new StringContent(param, Encoding.UTF8, "application/json"));
                Task<string> reply = response.Result.Content.ReadAsStringAsync();
                #endregion

                #region "录入注册表"
                key.SetValue("jkfh", reply.Result);
                #endregion
         }
        #endregion
        #region "读取CHECKID"
        /// <summary>
        /// Reads the same sle_1 value as hqfj, but treats it as a check ID, and returns the
        /// top-level VipID of the reply, or null if that field is absent.
        /// </summary>
        static String czhy()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            string CHECKID = key.GetValue("sle_1").ToString();//CHECKID
            var values = new VipRequest(CHECKID);
            string param = JsonConvert.SerializeObject(values);
            httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            #region "获取token"
            accessToken = GetAccessToken();
            #endregion
            var response = httpClient.PostAsync("http://open.api.ccshis.com/vip/get", new StringContent(param, Encoding.UTF8, "application/json"));
            Task<string> reply = response.Result.Content.ReadAsStringAsync();
            var obj = Newtonsoft.Json.Linq.JObject.Parse(reply.Result);
            string VipID = (string)obj["VipID"];
            return VipID;
        }
        #endregion
        #region "增加充值消费"
        /// <summary>
        /// Posts a card charge or top-up for the member found by czhy; czhy runs while the request
        /// object is built, before this routine creates its own client and token.
        /// </summary>
        static void czxf()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            string amount = key.GetValue("Amount").ToString();//充值消费金额
            var values = new VipCardBillRequest(
          key.GetValue("hotelid").ToString(),//酒店ID
          "02.03",//房租02.0前三填03
          amount,//Amount
          czhy()//VIPID
          );
            string param = JsonConvert.SerializeObject(values);
            httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            #region "获取token"
            accessToken = GetAccessToken();
            #endregion

            #region "增加充值消费"
            var response = httpClient.PostAsync("http://open.api.ccshis.com/acct/AddVipCardBillDetailed", new StringContent(param, Encoding.UTF8, "application/json"));
            Task<string> reply = response.Result.Content.ReadAsStringAsync();
            #endregion

            #region "录入注册表"
            key.SetValue("jkfh", reply.Result);
            #endregion
        }
        #endregion
        #region"获取协议单位ID"
        /// <summary>
        /// Returns the PID of the first protocol unit matching the hotel and sle_1, or a fixed
        /// sentinel text when the list is empty; xydwgz compares against that exact text.
        /// </summary>
        static String hqxydw()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            string CHECKID = key.GetValue("sle_1").ToString();//CHECKID
            var values = new ProtocolUnitListRequest(key.GetValue("hotelid").ToString(), CHECKID);
            string param = JsonConvert.SerializeObject(values);
            httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            #region "获取token"
            accessToken = GetAccessToken();
            #endregion

            var response = httpClient.PostAsync("http://open.api.ccshis.com/protocolunit/getlist", new StringContent(param, Encoding.UTF8, "application/json"));
            Task<string> reply = response.Result.Content.ReadAsStringAsync();
            string text = reply.Result;
            // Same slicing as in getlist: it keeps the text from the first "{" after "[" through
            // the "}" before the first "]".
            int start = text.IndexOf("[{") + 1;
            int end = text.IndexOf("}]") - 1;
            string items = text.Substring(start, end - start + 2);
            //读取到空集合
            if (items == "")
            {
                return "没有查到记录";
            }
            //取列表中的第一条
            var obj = Newtonsoft.Json.Linq.JArray.Parse("[" + items + "]")[0];

            string PID = (string)obj["PID"];
            return PID;
        }
        #endregion
        #region"协议单挂账"
        /// <summary>
        /// Posts a protocol-unit charge of the registry Amount, but only after hqxydw has found a
        /// unit ID.
        /// </summary>
        static void xydwgz()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Obterel", true);
            string amount = key.GetValue("Amount").ToString();//Amount
            string PID = hqxydw();//协议单位ID
            //没有查到协议单位时不挂账
            if (PID == "没有查到记录")
            {
                // Writing the sentinel into jkfh replaces any reply left there by an earlier run,
                // so the reader of that value sees the no-record result.
                key.SetValue("jkfh", PID);
                return;
            }
            var values = new ProtocolUnitBillRequest(
          key.GetValue("hotelid").ToString(),//酒店ID
          "02.03",//房租02.0前三填03
          amount,//Amount
          PID//协议单位ID
          );
            string param = JsonConvert.SerializeObject(values);
            httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            #region "获取token"
            accessToken = GetAccessToken();
            #endregion

            #region "协议单位挂账"
            var response = httpClient.PostAsync("http://open.api.ccshis.com/acct/AddProtocolUnitBillDetailed", new StringContent(param, Encoding.UTF8, "application/json"));
            Task<string> reply = response.Result.Content.ReadAsStringAsync();
            #endregion

            #region "录入注册表"
            key.SetValue("jkfh", reply.Result);
            #endregion
        }
        #endregion
    }
    /// <summary>
    /// 字典排序方法
    /// </summary>
    public class DictionarySort : System.Collections.IComparer
    {
        /// <summary>
        /// Ordinal comparison character by character; both arguments must be strings, since "as"
        /// gives null for anything else and the Length calls then throw.
        /// </summary>
        public int Compare(object oLeft, object oRight)
        {
            string sLeft = oLeft as string;
            string sRight = oRight as string;
            int iLeftLength = sLeft.Length;
            int iRightLength = sRight.Length;

            int index = 0;
            while ((index < iLeftLength) && (index < iRightLength))
            {
                if (sLeft[index] < sRight[index])//如果a的字母排在b前面
                    return -1;//返回-1

                if (sLeft[index] > sRight[index])//如果a的字母排在b后面
                    return 1;//返回1

                index++;//如果a的字母和b一样，则比较下一个字母
            }

            // Reached only when one string is a prefix of the other: "ab" against "abc" gives 2 -
            // 3 = -1, so the shorter sorts first, and equal strings give 0.
            return iLeftLength - iRightLength;
        }
    }
    /// <summary>
    /// 日期函数
    /// </summary>
    public class DateTimeUtil
    {
        /// <summary>
        ///Unix时间戳ֵ10位到时间值
        /// </summary>
        /// <param name="timestamp">Unix时间戳ֵ格式为10位的int值</param>
        /// <returns></returns>
        public static DateTime ConvertFromUnixTimestamp(double timestamp)
        {
            // The epoch has DateTimeKind Unspecified, and the timestamp is added as whole or
            // fractional seconds after 1970-01-01 00:00.
            System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            return startTime.AddSeconds(timestamp);
        }
        /// <summary>
        ///时间戳到Unix时间戳ֵ转换10位
        /// </summary>
        /// <param name="date">时间（DateTime）</param>
        /// <returns></returns>
        public static double ConvertToUnixTimestamp(System.DateTime date)
        {
            System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            // ToUniversalTime treats Local and Unspecified inputs as local time; Floor drops the
            // fraction, so 90.7 seconds past the epoch gives 90.
            return Math.Floor((date.ToUniversalTime() - startTime).TotalSeconds);
        }
    }
}
