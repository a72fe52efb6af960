/*
 * Sends an email address and an installation id; the email key is all lowercase.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Notifications
{
	public class NotificaitonRequest
	{
		[JsonProperty("emailaddress")]
		public string EmailAddress { get; set; }

		[JsonProperty("installationId")]
		public string InstallationId { get; set; }
	}


}
