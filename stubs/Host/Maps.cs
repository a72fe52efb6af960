// Stands in for the phone's way to the maps service's hosts (maps.googleapis.com, maps.google.com),
// which can't be reached here: the app asks them with `new HttpClient()` and absolute addresses, and
// .NET has no hook for where such a client sends, so the client handler's SendAsync is patched
// (Lib.Harmony) to send those requests, same path and query, to the maps stand-in of the API
// stand-in (stubs/Api/Maps.cs) at CALRETIX_API_URL. Other requests go where they were sent.
using System.Net.Http;
using HarmonyLib;

namespace CalreTix.Stubs.Host;

public static class MapsHosts
{
    private static readonly string[] Hosts = ["maps.googleapis.com", "maps.google.com"];

    public static void Install()
    {
        var send = AccessTools.Method(typeof(HttpClientHandler), "SendAsync", [typeof(HttpRequestMessage), typeof(CancellationToken)]);
        new Harmony("CalreTix.Stubs.Host.Maps").Patch(send, prefix: new HarmonyMethod(typeof(MapsHosts), nameof(ToStandIn)));
    }

    private static void ToStandIn(HttpRequestMessage request)
    {
        if (request.RequestUri is { IsAbsoluteUri: true } address && Hosts.Contains(address.Host)
            && Environment.GetEnvironmentVariable("CALRETIX_API_URL") is { Length: > 0 } api)
        {
            request.RequestUri = new Uri(new Uri(api), address.PathAndQuery.TrimStart('/'));
        }
    }
}
