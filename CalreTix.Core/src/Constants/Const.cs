/*
 * Re-exposes BusinessLogic.Constants.Asterisk to code in this namespace.
 */
namespace CalreTix.Core;

public static class Const
{
    public static readonly string Asterisk = BusinessLogic.Constants.Asterisk;
}
