/*
 * Re-exposes BusinessLogic.Constants.FileLength15, as Constant and DocumentConstants also do.
 */
namespace CalreTix.Core;

public static class FileLength
{
    public static readonly int FileLength15 = BusinessLogic.Constants.FileLength15;
}
