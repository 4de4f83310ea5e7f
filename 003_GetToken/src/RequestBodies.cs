/*
 * Request bodies for the hotel account server, one class per address named in its summary. Each is
 * filled once through its constructor and read through get-only properties. The property names
 * match the members StandIn reads from each body, such as request["HotelID"] or request["PID"], so
 * a renamed property no longer lines up with them.
 */
namespace GetToken
{
    /// <summary>hotel/getlist</summary>
    public class HotelListRequest
    {
        /// <summary>
        /// PageIndex counts from 1 in StandIn, which skips (PageIndex - 1) * PageSize hotels: size
        /// 10 with index 2 gives the 11th to 20th.
        /// </summary>
        public HotelListRequest(int pageSize, int pageIndex) { PageSize = pageSize; PageIndex = pageIndex; }
        public int PageSize { get; }
        public int PageIndex { get; }
    }

    /// <summary>basedata/getroomlist</summary>
    public class RoomListRequest
    {
        public RoomListRequest(string hotelId) { HotelID = hotelId; }
        public string HotelID { get; }
    }

    /// <summary>liveinfo/getliveroominfo</summary>
    public class LiveRoomInfoRequest
    {
        public LiveRoomInfoRequest(string hotelId, string roomNo) { HotelID = hotelId; RoomNo = roomNo; }
        public string HotelID { get; }
        public string RoomNo { get; }
    }

    /// <summary>acct/addroombilldetailed</summary>
    public class RoomBillRequest
    {
        /// <summary>
        /// All five arguments are strings in a fixed order, so swapping orderId and roomId still
        /// compiles; Amount stays text, and StandIn accepts it only as an invariant-culture number
        /// above zero, such as "88.00".
        /// </summary>
        public RoomBillRequest(string hotelId, string itemCode, string amount, string orderId, string roomId)
        {
            HotelID = hotelId; ItemCode = itemCode; Amount = amount; OrderId = orderId; RoomId = roomId;
        }
        public string HotelID { get; }
        public string ItemCode { get; }
        public string Amount { get; }
        public string OrderId { get; }
        public string RoomId { get; }
    }

    /// <summary>vip/get</summary>
    public class VipRequest
    {
        /// <summary>
        /// Carries no hotel; StandIn searches the VIP cards of all the caller's hotels for the
        /// CHECKID.
        /// </summary>
        public VipRequest(string checkId) { CHECKID = checkId; }
        public string CHECKID { get; }
    }

    /// <summary>acct/AddVipCardBillDetailed</summary>
    public class VipCardBillRequest
    {
        public VipCardBillRequest(string hotelId, string itemCode, string amount, string vipId)
        {
            HotelID = hotelId; ItemCode = itemCode; Amount = amount; VipID = vipId;
        }
        public string HotelID { get; }
        public string ItemCode { get; }
        public string Amount { get; }
        public string VipID { get; }
    }

    /// <summary>protocolunit/getlist</summary>
    public class ProtocolUnitListRequest
    {
        public ProtocolUnitListRequest(string hotelId, string checkId) { HotelID = hotelId; CHECKID = checkId; }
        public string HotelID { get; }
        public string CHECKID { get; }
    }

    /// <summary>acct/AddProtocolUnitBillDetailed</summary>
    public class ProtocolUnitBillRequest
    {
        public ProtocolUnitBillRequest(string hotelId, string itemCode, string amount, string pid)
        {
            HotelID = hotelId; ItemCode = itemCode; Amount = amount; PID = pid;
        }
        public string HotelID { get; }
        public string ItemCode { get; }
        public string Amount { get; }
        public string PID { get; }
    }
}
