namespace CalreTix.BusinessLogic.Models.Configuration
{
    /// <summary>
    /// The selected country's force-logout rule, kept as a SQLite row.
    /// </summary>
    public class ForceLogoutConfigModel
    {
        public string ForceLogoutInterval { get; set; }
        public string ForceLogoutType { get; set; }
    }
}
