/*
 * Copies BusinessLogic.Constants.SmartNudgeShow as a const, so its value is fixed at compile time.
 */
namespace CalreTix.Core;

public static class ServiceConstants
{
    public const string SmartNudgeShow = BusinessLogic.Constants.SmartNudgeShow;
}
