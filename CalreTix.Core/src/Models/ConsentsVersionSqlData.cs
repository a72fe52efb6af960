/*
 * SQLite row storing one consents version per AzureB2CObjectId key.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class ConsentsVersionSqlData
    {
        [PrimaryKey]
        public string AzureB2CObjectId { get; set; }
        public string ConsentsVersion { get; set; }
    }
}
