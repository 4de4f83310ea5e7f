namespace web
{
	/// <summary>
	/// The logged-in store, filled by Login; functype tells sendall what to send.
	/// </summary>
	public static class SysVar
	{
		public static string restid = "";

		public static string restname = "";

		public static string externs = "";

		public static string serveraddr = "";

		public static int functype;
	}
}
