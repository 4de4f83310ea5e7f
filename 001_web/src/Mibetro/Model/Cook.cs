/*
 * Plain data holder with string id, name and type fields and a double price.
 */
namespace Mibetro.Model
{
	public class Cook
	{
		public string CookId = "";

		public string CookName = "";

		public double Price;

		public string type = "";
	}
}
