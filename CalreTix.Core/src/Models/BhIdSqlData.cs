/*
 * SQLite table holding only BhId values, one row per distinct value.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class BhIdSqlData
    {
        [PrimaryKey]
        public string BhId { get; set; }
    }
}
