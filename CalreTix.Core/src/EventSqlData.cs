/*
 * SQLite table row pairing a unique event key with its success count.
 */
using SQLite;

namespace CalreTix.Core;

public class EventSqlData
{
    [PrimaryKey]
    public string Event { get; set; }
    public int SuccessHit { get; set; }
}
