/*
 * Holds one dish's fields with no behaviour; strings start empty, not null, and Sort, Price,
 * mbPrice and DetailMode start at zero.
 */
namespace web.Model
{
	public class DishItem
	{
		public string DishNo = "";

		public string SecondType = "";

		public string FoodType = "";

		public string DishName = "";

		public int Sort;

		public string Note = "";

		public string Brief = "";

		public string Py = "";

		public string Taste = "";

		public double Price;

		public double mbPrice;

		public string Unit = "";

		public int DetailMode;

		public string restid = "";
	}
}
