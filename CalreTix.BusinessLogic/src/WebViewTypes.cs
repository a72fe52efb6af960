/*
 * Five web view kinds, explicitly valued 0 through 4.
 */
namespace CalreTix.BusinessLogic
{
    public enum WebViewTypes
    {
        MANAGEPROFILE = 0,
        DEFAULT = 1,
        Child = 2,
        Event = 3,
        Normal = 4
    }
}
