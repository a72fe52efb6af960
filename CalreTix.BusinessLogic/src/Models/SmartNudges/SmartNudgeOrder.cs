/*
 * Four layout orders, explicitly valued 0 to 3; Default is 0.
 */
namespace CalreTix.BusinessLogic.Models.SmartNudges
{
    public enum SmartNudgeOrder
    {
        Default = 0,
        ImageHeader = 1,
        HeaderImage = 2,
        NoImage = 3,
    }
}
