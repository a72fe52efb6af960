/*
 * Re-exposes BusinessLogic.Constants.FlagExt in this namespace, read on first use.
 */
namespace CalreTix.Core;

public static class ExtensionConstants
{
    public static readonly string FlagExt = BusinessLogic.Constants.FlagExt;
}
