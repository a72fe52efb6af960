/*
 * SQLite row for a stored notification with an auto-assigned NotificationId; the date and time are
 * kept as text. IsLink and DisplayDateTimeText carry [Ignore], so they exist only in memory and
 * are neither saved nor loaded.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class NotificationSqlData
    {
        [PrimaryKey, AutoIncrement]
        public int NotificationId { get; set; }
        public string UniqueId { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public bool IsNotificationRead { get; set; }
        public string NotificationDateTime { get; set; }
        public string ActionType { get; set; }
        public string ActionId { get; set; }
        public string Refid { get; set; }
        public string CountryCode { get; set; }
        public string EmailId { get; set; }

        [Ignore]
        public bool IsLink { get; set; }

        [Ignore]
        public string DisplayDateTimeText { get; set; }
    }
}
