/*
 * Holds a single value, ClearStack, which is also the zero default.
 */
namespace CalreTix.Core.Enums
{
    public enum NavigationMode
    {
        ClearStack
    }
}
