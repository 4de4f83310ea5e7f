/*
 * Drives GetToken.Program against the shared StandIn server: Run passes its request argument as
 * zxyjk_cllx along with the client credentials and bill values, runs the program and returns the
 * jkfh reply. Charging tests compare that reply with the newest entry of Server.Bills. Refusal
 * tests compare the bill count before and after, because StandIn adds to Bills only after every
 * check has passed.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace tests
{
    public class GetTokenTests
    {
        /// <summary>
        /// Shared by every test, so Bills keeps growing across tests; checks use Bills.Last() or a
        /// count taken just before the call.
        /// </summary>
        static readonly stubs.StandIn Server = StandInServer.Server;

        /// <summary>
        /// A client name expands to its id and token, e.g. "east" gives "east-client" and
        /// "east-token"; jkfh starts empty.
        /// </summary>
        static string Run(string request, string sle1, string clientSecret = "north-secret", string client = "north")
        {
            Obterel.Set("zxyjk_cllx", request, "clientId", client + "-client", "clientSecret", clientSecret,
                "token", client + "-token", "hotelid", "H2002", "sle_1", sle1, "Amount", "88.00", "jkfh", "");
            Obterel.RunMain(typeof(GetToken.AccessTokenResult).Assembly, "GetToken.Program");
            return Obterel.Get("jkfh");
        }

        /// <summary>
        /// StandIn builds each bill from Success and BillID and then merges the whole request into
        /// it, so HotelID and Amount set by Run can be read back from the bill.
        /// </summary>
        static void AssertBilled(string reply, string member, string value)
        {
            JObject bill = Server.Bills.Last();
            Assert.Equal(value, (string)bill[member]);
            Assert.Equal("H2002", (string)bill["HotelID"]);
            Assert.Equal("88.00", (string)bill["Amount"]);
            Assert.Equal((string)bill["BillID"], (string)JObject.Parse(reply)["BillID"]);
        }

        [Fact]
        public void RoomChargeGoesToTheInHouseOrderOfTheRoom()
        {
            string reply = Run("zjfz", "303");
            AssertBilled(reply, "OrderId", "O7303");
            Assert.Equal("R23", (string)Server.Bills.Last()["RoomId"]);
        }

        /// <summary>
        /// Run sets hotelid to H2002, so the cases that expect an empty value show the program
        /// overwrites it rather than leaving it as set.
        /// </summary>
        [Theory]
        [InlineData("north", "north-secret", "H2002")]
        [InlineData("east", "east-secret", "H3003")]
        [InlineData("west", "west-secret", "")]
        [InlineData("north", "wrong-secret", "")]
        public void HotelIdIsTheFirstHotelFound(string client, string clientSecret, string hotelId)
        {
            Run("czfk", "", clientSecret, client);
            Assert.Equal(hotelId, Obterel.Get("hotelid"));
        }

        [Theory]
        [InlineData("XY21", "P21")]
        [InlineData("XY22", "P22")]
        public void ProtocolUnitChargeGoesToTheFirstUnitFound(string checkId, string pid)
        {
            AssertBilled(Run("xydwgz", checkId), "PID", pid);
        }

        [Fact]
        public void UnknownProtocolUnitIsNotCharged()
        {
            int bills = Server.Bills.Count;
            Assert.Equal("没有查到记录", Run("xydwgz", "XY99"));
            Assert.Equal(bills, Server.Bills.Count);
        }

        [Fact]
        public void VipCardChargeGoesToTheCardsVip()
        {
            AssertBilled(Run("czxf", "CARD2002"), "VipID", "V21");
        }

        [Fact]
        public void RoomListIsTheHotelsRooms()
        {
            var rooms = JArray.Parse(Run("fjlb", ""));
            Assert.Equal(new[] { "301", "302", "303" }, rooms.Select(r => (string)r["RoomNo"]));
        }

        /// <summary>
        /// The wrong-secret case expects the text StandIn sends with status 401 when the bearer
        /// token is unknown.
        /// </summary>
        [Theory]
        [InlineData("zjfz", "302", "north-secret", "订单或房间不对")]
        [InlineData("zjfz", "303", "wrong-secret", "Authorization has been denied for this request.")]
        public void RefusedChargeRecordsNoBill(string request, string sle1, string clientSecret, string message)
        {
            int bills = Server.Bills.Count;
            Assert.Equal(message, (string)JObject.Parse(Run(request, sle1, clientSecret))["Message"]);
            Assert.Equal(bills, Server.Bills.Count);
        }
    }
}
