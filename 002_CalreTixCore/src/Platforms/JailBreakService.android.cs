using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.Platforms
{
    public class JailBreakService : IJailBreakService
    {
        public bool IsDeviceRooted()
        {
            // Rooted only when both checks pass; IsRooted is not called when the first is false.
            return ExecuteAsRootBase.CanRunRootCommands() && ExecuteAsRootBase.IsRooted();
        }
    }
}
