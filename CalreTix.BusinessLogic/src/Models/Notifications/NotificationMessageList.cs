/*
 * Wraps the "notificationMessages" array into a list of GetNotificationMessage items.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Notifications
{
	public class NotificationMessageList
	{
		[JsonProperty("notificationMessages")]
		public List<GetNotificationMessage> NotificationMessages { get; set; }
	}
}
