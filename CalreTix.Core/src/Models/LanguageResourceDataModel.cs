/*
 * SQLite key/value row for language resource text; Key is not the primary key, so the same Key may
 * appear in several rows.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class LanguageResourceDataModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get;  set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
