/*
 * SQLite row recording a UserId with a DateTime, keyed by an Id that SQLite assigns.
 */
using SQLite;
using System;

namespace CalreTix.Core.Models
{
    public class SiteCoreUserSqlData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string UserId { get; set; }
        public DateTime Time { get; set; }
    }
}
