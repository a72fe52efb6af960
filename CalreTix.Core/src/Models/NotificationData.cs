/*
 * Plain notification payload: reference, country and resource ids, an action given as a type and
 * an id, per-key description texts in desc, and notification and email ids.
 */
using System.Collections.Generic;

namespace CalreTix.Core.Models
{
    public class MivarexAction
    {
        public string type { get; set; }
        public string id { get; set; }
    }

    public class NotificationData
    {
        public string refid { get; set; }
        public string countryCode { get; set; }
        public string resid { get; set; }
        public MivarexAction action { get; set; }
		public Dictionary<string, string> desc { get; set; }
		public string notificationId { get; set; }
		public string emailId { get; set; }
	}
}
