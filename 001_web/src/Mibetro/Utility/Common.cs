namespace Mibetro.Utility
{
	/// <summary>
	/// The logged-in store number, the same as SysVar.restid; Login sets both.
	/// </summary>
	public static class Common
	{
		public static string restid = "";
	}
}
