/*
 * Six link kinds, explicitly valued 0 to 5, so reordering keeps numbers.
 */
namespace CalreTix.BusinessLogic
{
    public enum LinkTypes
    {
        SSO = 0,
        NONSSO = 1,
        External = 2,
        InApp = 3,
        Internal = 4,
        Normal = 5
    }
}
