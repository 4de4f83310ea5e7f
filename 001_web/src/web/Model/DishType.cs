/*
 * Holds one category's fields; strings start empty, TypeSort at zero.
 */
namespace web.Model
{
	public class DishType
	{
		public string TypeNo = "";

		public int TypeSort;

		public string TypeName = "";

		public string restid = "";
	}
}
