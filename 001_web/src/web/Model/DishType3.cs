/*
 * Like DishType2 without ParentId; strings start empty, Sort zero.
 */
namespace web.Model
{
	public class DishType3
	{
		public string TypeId = "";

		public string Name = "";

		public int Sort;

		public string restid = "";
	}
}
