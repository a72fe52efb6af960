/*
 * Reads FAQ categories; the category fields have no key attributes, so they match JSON keys by
 * their property names.
 */
namespace CalreTix.BusinessLogic.Models.Faqs

{
	public class CategoryModel
    {
		public string CategoryName { get; set; }
		public string Description { get; set; }

		public string Icon { get; set; }

		public List<QuestionModel> Questions { get; set; }
	}

	public class FaqModel
	{
		[Newtonsoft.Json.JsonProperty("categories")]
		public List<CategoryModel> Categories { get; set; }
	}
}
