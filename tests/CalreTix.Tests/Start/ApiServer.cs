using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace CalreTix.Tests.Start;

/// <summary>
/// The API stand-in (stubs/Api), started beside the tests on a free loopback port; the app's REST
/// client is pointed at it through CALRETIX_API_URL, and back at the one it pointed at before when
/// this one stops.
/// </summary>
public sealed class ApiServer : IDisposable
{
    private readonly Process _process;
    private readonly string _previousUrl = Environment.GetEnvironmentVariable("CALRETIX_API_URL");

    public ApiServer() : this(null)
    {
    }

    /// <summary>
    /// A stand-in that starts from a copy of its data, which changeData changes first (it gets the
    /// copy's data folder).
    /// </summary>
    public static ApiServer WithData(Action<string> changeData) => new(changeData);

    private ApiServer(Action<string> changeData)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();
        Environment.SetEnvironmentVariable("CALRETIX_API_URL", Url);

        var testOutput = AppContext.BaseDirectory;
        var root = testOutput[..testOutput.IndexOf("/tests/", StringComparison.Ordinal)];
        var configuration = new DirectoryInfo(testOutput.TrimEnd(Path.DirectorySeparatorChar)).Parent!.Name;
        var api = Path.Combine(root, "stubs", "Api", "bin", configuration, "net10.0", "CalreTix.Stubs.Api.dll");
        if (changeData is not null)
        {
            var copy = Directory.CreateTempSubdirectory("api").FullName;
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(api)!, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(copy, Path.GetRelativePath(Path.GetDirectoryName(api)!, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                File.Copy(file, target);
            }
            changeData(Path.Combine(copy, "data"));
            api = Path.Combine(copy, Path.GetFileName(api));
        }
        _process = Process.Start(new ProcessStartInfo("dotnet", api)
        {
            Environment = { ["CALRETIX_API_URL"] = Url },
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Path.GetDirectoryName(api)
        })!;
        // Its log is read and dropped, so that a full pipe never stops it.
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
        using var client = new HttpClient();
        for (var tries = 0; ; tries++)
        {
            try
            {
                client.GetAsync(Url + "config/v5/AppCountries?appVersion=6.0.0").Result.EnsureSuccessStatusCode();
                return;
            }
            catch when (tries < 100)
            {
                Thread.Sleep(200);
            }
        }
    }

    public string Url { get; }

    public void Dispose()
    {
        _process.Kill(true);
        _process.Dispose();
        Environment.SetEnvironmentVariable("CALRETIX_API_URL", _previousUrl);
    }
}
