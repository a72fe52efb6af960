/*
 * Home is 0, so it is the default; SelmeTec is 1.
 */
namespace CalreTix.Core.Enums
{
    public enum MivarexFooter
    {
        Home,
        SelmeTec
    }
}
