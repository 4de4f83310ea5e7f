/*
 * Category record with ParentId; strings start empty, Sort at zero.
 */
namespace web.Model
{
	public class DishType2
	{
		public string TypeId = "";

		public string Name = "";

		public int Sort;

		public string ParentId = "";

		public string restid = "";
	}
}
