/*
 * Nine string keywords grouped in one static class; because they are const, each value is copied
 * into callers at compile time, so changing one needs callers rebuilt.
 */
namespace CalreTix.BusinessLogic
{
    public static class InterfaceType
    {
        public const string LabelTopNBottom = "TopNBottom";
        public const string ButtonType = "Type";
        public const string AddButtonText = "AddText";
        public const string ButtonIcon = "Icon";
        public const string LabelColanSep = "Colansep";
        public const string Numeric = "Numeric";
        public const string PhoneNumber = "PhoneNumber";
        public const string Email = "Email";
        public const string Tooltip = "Tooltip";
    }
}
