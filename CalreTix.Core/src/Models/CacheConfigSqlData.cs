/*
 * SQLite row pairing cached configuration text with its version string; SQLite assigns Id on
 * insert.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class CacheConfigSqlData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Data { get; set; }
        public string ConfigVersion { get; set; }
    }
}
