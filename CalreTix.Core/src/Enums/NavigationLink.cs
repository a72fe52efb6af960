/*
 * None is 0, so an unassigned field of this type holds None.
 */
namespace CalreTix.Core.Enums
{
    public enum NavigationLink
    {
        None,
        LoginPage,
        ViewAppliedJob
    }
}
