/*
 * SQLite row storing a response body per country, method name and language code, with an integer
 * status and a last refresh date kept as text; SQLite assigns Id on insert.
 */
using SQLite;

namespace CalreTix.Core.Models
{
    public class SqlData
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Country { get; set; }
        public string MethodName { get; set; }
        public string ResponseData { get; set; }
        public int Status { get; set; }
        public string LanguageCode { get; set; }
        public string LastRefreshDate { get; set; }
    }
}
