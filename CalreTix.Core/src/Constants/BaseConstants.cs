/*
 * Re-exposes three BusinessLogic.Constants values in this namespace; they are read when the class
 * is first used.
 */
namespace CalreTix.Core;

public static class BaseConstants
{
    public static readonly string BaseWindow = BusinessLogic.Constants.BaseWindow;
    public static readonly string BtnAddMore = BusinessLogic.Constants.BtnAddMore;
    public static readonly string TypeCode3002 = BusinessLogic.Constants.TypeCode3002;
}
