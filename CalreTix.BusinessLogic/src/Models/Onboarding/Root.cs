/*
 * Pairs a set name with an untyped Values object of any shape.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
	public class Root
	{
		public string Set { get; set; }
		public object Values { get; set; }
	}
}
