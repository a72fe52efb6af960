/*
 * Defines the feedback form payload: FeedbackRequest names each answer with an "mp_app_feedback_"
 * prefixed key beside "country", and FeedbackRequestContent carries answers as a list of name and
 * value pairs. Field values are strings only, so a bool such as the contact consent has to be
 * turned into text before it can go into a Field.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Feedback
{
    public class FeedbackRequest
    {
        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("mp_app_feedback_topics")]
        public string FeedbackTopics { get; set; }

        [JsonProperty("mp_app_feedback_description")]
		public string FeedbackDescription { get; set; }

		[JsonProperty("mp_app_feedback_device_name")]
		public string FeedbackDeviceName { get; set; }

		[JsonProperty("mp_app_feedback_device_os")]
		public string FeedbackDeviceOs { get; set; }

		[JsonProperty("mp_app_feedback_device_os_version")]
		public string FeedbackDeviceOsVersion { get; set; }

		[JsonProperty("mp_app_feedback_app_version")]
		public string FeedbackAppVersion { get; set; }

        [JsonProperty("mp_app_feedback_contact_consent")]
		public bool FeedbackContactConcent { get; set; }
	}

	public class FeedbackRequestContent
	{
		[JsonProperty("fields")]
		public List<Field> Fields { get; set; } = new List<Field>();
	}

	public class Field
	{
		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("value")]
		public string Value { get; set; }
	}
}
