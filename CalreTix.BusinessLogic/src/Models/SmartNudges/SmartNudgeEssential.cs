/*
 * Bundles navigation flags, the loaded SmartNudgesRootModel, an empty-list flag and a first name
 * in one plain object; every flag defaults to false and nothing here sets them.
 */
namespace CalreTix.BusinessLogic.Models.SmartNudges
{
    public class SmartNudgeEssential
    {
        public bool IsNavigatedFromSelmeTec { get; set; }

        public bool IsNavigatedToDashboard { get; set; }

        public bool IsNavigatedToSmartNudges { get; set; }

        public SmartNudgesRootModel? SmartNudgeData { get; set; }

        public bool IsEmptySmartNudgeList { get; set; }

        public bool IsNavigateToJobSerach { get; set; }

        public bool IsUnAuthFlow { get; set; }

        public string FirstName { get; set; }
        public bool IsInDirect { get; set; }
    }
}
