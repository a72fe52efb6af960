/*
 * SQLite row storing a job search's location text, keyword and extra data string, keyed by a
 * SearchDataId that SQLite assigns.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class JobSearchCriteriaSqlData
    {
        [PrimaryKey, AutoIncrement]
        public int SearchDataId { get; set; }
        public string LocationText { get; set; }
        public string SearchKeyWord { get; set; }
        public string Data { get; set; }
    }
}
