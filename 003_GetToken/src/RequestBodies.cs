namespace GetToken
{
    /// <summary>hotel/getlist</summary>
    public class a<T1, T2>
    {
        public a(T1 pageSize, T2 pageIndex) { PageSize = pageSize; PageIndex = pageIndex; }
        public T1 PageSize { get; }
        public T2 PageIndex { get; }
    }

    /// <summary>basedata/getroomlist</summary>
    public class b<T1>
    {
        public b(T1 hotelId) { HotelID = hotelId; }
        public T1 HotelID { get; }
    }

    /// <summary>liveinfo/getliveroominfo</summary>
    public class c<T1, T2>
    {
        public c(T1 hotelId, T2 roomNo) { HotelID = hotelId; RoomNo = roomNo; }
        public T1 HotelID { get; }
        public T2 RoomNo { get; }
    }

    /// <summary>acct/addroombilldetailed</summary>
    public class d<T1, T2, T3, T4, T5>
    {
        public d(T1 hotelId, T2 itemCode, T3 amount, T4 orderId, T5 roomId)
        {
            HotelID = hotelId; ItemCode = itemCode; Amount = amount; OrderId = orderId; RoomId = roomId;
        }
        public T1 HotelID { get; }
        public T2 ItemCode { get; }
        public T3 Amount { get; }
        public T4 OrderId { get; }
        public T5 RoomId { get; }
    }

    /// <summary>vip/get</summary>
    public class e<T1>
    {
        public e(T1 checkId) { CHECKID = checkId; }
        public T1 CHECKID { get; }
    }

    /// <summary>acct/AddVipCardBillDetailed</summary>
    public class f<T1, T2, T3, T4>
    {
        public f(T1 hotelId, T2 itemCode, T3 amount, T4 vipId)
        {
            HotelID = hotelId; ItemCode = itemCode; Amount = amount; VipID = vipId;
        }
        public T1 HotelID { get; }
        public T2 ItemCode { get; }
        public T3 Amount { get; }
        public T4 VipID { get; }
    }

    /// <summary>protocolunit/getlist</summary>
    public class g<T1, T2>
    {
        public g(T1 hotelId, T2 checkId) { HotelID = hotelId; CHECKID = checkId; }
        public T1 HotelID { get; }
        public T2 CHECKID { get; }
    }

    /// <summary>acct/AddProtocolUnitBillDetailed</summary>
    public class h<T1, T2, T3, T4>
    {
        public h(T1 hotelId, T2 itemCode, T3 amount, T4 pid)
        {
            HotelID = hotelId; ItemCode = itemCode; Amount = amount; PID = pid;
        }
        public T1 HotelID { get; }
        public T2 ItemCode { get; }
        public T3 Amount { get; }
        public T4 PID { get; }
    }
}
