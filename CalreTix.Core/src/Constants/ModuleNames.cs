/*
 * Holds one module name, whose value equals its name through nameof.
 */
namespace CalreTix.Core;

public static class ModuleNames
{
    public const string Home = nameof(Home);
}
