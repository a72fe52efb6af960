// Stands in for the phone's permission prompts: MAUI has no hook for them off a platform, so they
// are patched (Lib.Harmony) to answer that the user allows what the app asks.
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;

namespace CalreTix.Stubs.Host;

public static class PermissionPrompts
{
    public static void Install()
    {
        var harmony = new Harmony("CalreTix.Stubs.Host.Permissions");
        var granted = new HarmonyMethod(typeof(PermissionPrompts), nameof(Granted));
        foreach (var name in new[] { nameof(Permissions.BasePermission.CheckStatusAsync), nameof(Permissions.BasePermission.RequestAsync) })
        {
            harmony.Patch(AccessTools.Method(typeof(Permissions.BasePlatformPermission), name), prefix: granted);
        }
    }

    private static bool Granted(ref Task<PermissionStatus> __result)
    {
        __result = Task.FromResult(PermissionStatus.Granted);
        return false;
    }
}
