using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.Platforms
{
    public class JailBreakService : IJailBreakService
    {
        public bool IsDeviceRooted()
        {
            // Rooted when either check passes; IsRooted is not called when the first is true.
            return ExecuteAsRootBase.CanRunRootCommands() || ExecuteAsRootBase.IsRooted();
        }
    }
}
