/*
 * Re-exposes two BusinessLogic.Constants values, Asterisk and FileSizeSevenMb, in this namespace.
 */
namespace CalreTix.Core;

public static class ConstantHelper
{
    public static readonly string Asterisk = BusinessLogic.Constants.Asterisk;
    public static readonly int FileSizeSevenMb = BusinessLogic.Constants.FileSizeSevenMb;
}
