/*
 * Mixes compile-time numbers and a space with values copied from BusinessLogic.Constants.
 */
namespace CalreTix.Core;

public static class Constant
{
    public const int Five = 5;
    public const int OneHundred = 100;
    public const string Space = " ";
    /// <summary>
    /// Unlike the consts above, these four are read when the class is first used, so they can't
    /// serve as switch cases.
    /// </summary>
    public static readonly int FileLength15 = BusinessLogic.Constants.FileLength15;
    public static readonly string CardViewHeader = BusinessLogic.Constants.CardViewHeader;
    public static readonly string MivarexSeparator = BusinessLogic.Constants.MivarexSeparator;
    public static readonly string MivarexCommaSeparator = BusinessLogic.Constants.MivarexCommaSeparator;
}
