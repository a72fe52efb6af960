/*
 * Reads one notification: its identifiers, country code, feature fields, recipient email, title,
 * body and creation date. Every value, the date included, is a string, so no format is checked
 * when it is read, and missing keys leave null.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Notifications
{
	public class GetNotificationMessage
	{
		[JsonProperty("notificationId")]
		public string NotificationId { get; set; }

		[JsonProperty("refId")]
		public string RefId { get; set; }

		[JsonProperty("countryCode")]
		public string CountryCode { get; set; }

		[JsonProperty("featureId")]
		public string FeatureId { get; set; }

		[JsonProperty("feature")]
		public string Feature { get; set; }

		[JsonProperty("featureType")]
		public string FeatureType { get; set; }

		[JsonProperty("emailAddress")]
		public string EmailAddress { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("body")]
		public string Body { get; set; }

		[JsonProperty("createdDate")]
		public string CreatedDate { get; set; }
	}
}
