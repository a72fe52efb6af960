namespace CalreTix.BusinessLogic.Models.Configuration
{
    /// <summary>
    /// An entry of a module's menu (appModules[].menuItems[] of the app config).
    /// </summary>
    public class AppModuleMenuItem
    {
        /// <summary>
        /// The numeric code of the screen the entry opens.
        /// </summary>
        public int MenuType { get; set; }

        /// <summary>
        /// Comma-separated user types that see the entry.
        /// </summary>
        public string UserType { get; set; }
        public int DispayOrder { get; set; }
        public string CellHeader { get; set; }
        public string CellDescription { get; set; }
        public string ImageResource { get; set; }
        public bool IsArrowVisible { get; set; } = true;
    }
}
