/*
 * Reads the feedback reply, keeping only its "inlineMessage" string.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Feedback
{
	public class FeedbackResponse
	{
		[JsonProperty("inlineMessage")]
		public string InlineMessage { get; set; }
	}
}
