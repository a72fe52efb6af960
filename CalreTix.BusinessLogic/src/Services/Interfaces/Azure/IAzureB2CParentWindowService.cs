/*
 * Declares a single member that hands back its current value, typed only as object, so callers
 * must cast it.
 */
namespace CalreTix.BusinessLogic.Services.Interfaces.Azure
{
    public interface IAzureB2CParentWindowService
    {
        object GetCurrent();
    }
}
