// Stands in for the phone that runs the app (see Phone.cs): starts the app, then reads typed
// commands in place of taps and prints what the screen would show.
//   show [path]              the open popup's or page's view model: its values, lists and
//                            commands; or one thing on it, e.g. "Steps[1]" or "Steps[1].Fields[0]"
//   set <path> <value>       sets a property (what typing or picking in a field does)
//   run <path> [argument]    runs a command (a tap); an argument "@Items[2]" is a thing on the
//                            screen (same paths), anything else text
//   back                     the back button
//   file <path>              the file the next file or photo picker picks
//   sleep | resume           leaves the app | comes back to it
//   quit
// Settings: CALRETIX_API_URL (the app's API), CALRETIX_PHONE (the phone's storage folder),
// CALRETIX_WORKER (who signs in), CALRETIX_LOCATION (where the phone is), CALRETIX_BIOMETRIC
// (face or fingerprint: what the phone has enrolled).
using CalreTix.Stubs.Host;
using Device = CalreTix.Stubs.Host.Device;

var folder = Environment.GetEnvironmentVariable("CALRETIX_PHONE") is { Length: > 0 } setting ? setting : Path.Combine(Path.GetTempPath(), "calretix-phone");
var phone = Phone.Start(folder);
var screen = new Screen(phone);
await screen.SettleAsync();
Console.WriteLine(screen.Describe());

while (Console.ReadLine() is { } line)
{
    var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0)
    {
        continue;
    }
    try
    {
        switch (parts[0])
        {
            case "quit":
                return;
            case "show" when parts.Length > 1:
                Console.WriteLine(screen.Describe(line.Trim()[5..]));
                continue;
            case "show":
                break;
            case "set" when parts.Length == 3:
                screen.Set(parts[1], parts[2]);
                break;
            case "run" when parts.Length >= 2:
                screen.Run(parts[1], parts.Length == 3 ? parts[2] : null);
                break;
            case "back":
                screen.Back();
                break;
            case "file" when parts.Length >= 2:
                Device.PickedFiles.Enqueue(line.Trim()[5..]);
                continue;
            case "sleep":
                phone.Sleep();
                break;
            case "resume":
                phone.Resume();
                break;
            default:
                Console.WriteLine("Commands: show [path] | set <path> <value> | run <path> [argument] | back | file <path> | sleep | resume | quit");
                continue;
        }
    }
    catch (Exception exception)
    {
        Console.WriteLine($"[{exception.GetType().Name}] {exception.Message}");
    }
    await screen.SettleAsync();
    Console.WriteLine(screen.Describe());
}
