using System.Net;
using System.Text;
using JsonDocument = System.Text.Json.JsonDocument;
using CalreTix.BusinessLogic.Models.BackgroundProcess;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.BusinessLogic.Models.Timesheets;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreTix.Stubs.Api;

/// <summary>
/// Background actions: SignalR/v5/publishevent answers an ack token at once, then carries the
/// action out on the stored data and broadcasts a BackgroundProcessResponse ("broadcast", one
/// argument) on the hub at SIGNALR/V5; SignalR/v5/FetchUnprocessedEvents sends again what the
/// worker has not fetched yet.
/// </summary>
public static class Background
{
    public const string HubPath = "/SignalR/v5";

    /// <summary>
    /// How long the action waits after its ack: the app stores the token as pending first.
    /// </summary>
    private static readonly TimeSpan Delay = TimeSpan.FromSeconds(1.5);

    public static void Map(WebApplication app, Store store)
    {
        app.MapHub<EventHub>(HubPath);

        app.MapPost("SignalR/v5/publishevent", async (HttpContext c, IHubContext<EventHub> hub) =>
        {
            var method = c.Request.Headers["ProcessMethod"].FirstOrDefault();
            var body = await Api.BodyText(c);
            return store.Signed(c, w =>
            {
                if (method is not ("processcopyweektimesheet" or "processcopydaytimesheet" or "processsavedeclaration" or "processDocument"))
                {
                    return Api.Invalid("Unknown ProcessMethod " + method + ".");
                }
                var ack = Guid.NewGuid().ToString("N");
                _ = Task.Run(async () =>
                {
                    await Task.Delay(Delay);
                    BackgroundProcessResponse response;
                    lock (store)
                    {
                        response = CarryOut(store, w, method, ack, body);
                        store.Events.Add(new BackgroundEvent { Oid = w.Identity.Oid, Response = response });
                    }
                    await Broadcast(hub, w, response);
                });
                return Api.Text(ack);
            });
        });

        app.MapGet("SignalR/v5/FetchUnprocessedEvents", async (HttpContext c, IHubContext<EventHub> hub) =>
        {
            var worker = store.SignedIn(c);
            if (worker == null)
            {
                return Api.Unauthorized();
            }
            List<BackgroundProcessResponse> unfetched;
            lock (store)
            {
                var events = store.Events.Where(e => e.Oid == worker.Identity.Oid && !e.Fetched).ToList();
                events.ForEach(e => e.Fetched = true);
                unfetched = events.Select(e => e.Response).ToList();
            }
            foreach (var response in unfetched)
            {
                await Broadcast(hub, worker, response);
            }
            return Api.Json(unfetched);
        });
    }

    private static BackgroundProcessResponse CarryOut(Store store, Worker w, string method, string ack, string body)
    {
        var response = new BackgroundProcessResponse { AckID = ack, ProcessMethod = method, StatusCode = HttpStatusCode.OK };
        switch (method)
        {
            case "processcopyweektimesheet":
                response.Response = Timesheets.CopyWeek(store, w, Read<CopyTimesheetWeek>(body));
                break;
            case "processcopydaytimesheet":
                response.Response = Timesheets.CopyDay(store, w, Read<CopyTimesheetHoursRequest>(body));
                break;
            case "processsavedeclaration":
                var (status, result) = Expenses.Save(store, w, Read<DeclarationUploadModel>(body));
                response.StatusCode = (HttpStatusCode)status;
                response.Response = result is SaveDeclarationModel saved ? new SaveDeclarationResponse { EntryNo = int.Parse(saved.EntryNo) } : result;
                break;
            case "processDocument":
                var (uploadStatus, uploaded) = Documents.Upload(store, w, Read<UploadDocumentRequest>(body));
                response.StatusCode = (HttpStatusCode)uploadStatus;
                response.Response = uploaded;
                break;
        }
        if (response.Response is CopyTimesheetResponse { StatusCode: "404" })
        {
            response.StatusCode = HttpStatusCode.NotFound;
        }
        return response;
    }

    private static T Read<T>(string body)
    {
        try
        {
            return JsonConvert.DeserializeObject<T>(body);
        }
        catch (JsonException)
        {
            return default;
        }
    }

    /// <summary>
    /// The message is the response as Newtonsoft writes it (the names of the app's models, the
    /// status as a number), passed through the hub's JSON protocol unchanged.
    /// </summary>
    private static Task Broadcast(IHubContext<EventHub> hub, Worker w, BackgroundProcessResponse response)
    {
        var message = JsonDocument.Parse(JsonConvert.SerializeObject(response, Api.Settings)).RootElement;
        return hub.Clients.Groups(EventHub.GroupOf(w), EventHub.Unidentified).SendAsync("broadcast", message);
    }
}

/// <summary>
/// The hub the app connects to (SIGNALR/V5/?hub=serverless). A connection joins its worker's
/// group, known from a bearer token (header or access_token) or else from the app's BhId header
/// (base64 JSON {countryCode, bhId}); one it can't place gets every worker's results.
/// </summary>
public class EventHub(Store store) : Hub
{
    public const string Unidentified = "unidentified";

    public static string GroupOf(Worker worker) => "worker:" + worker.Identity.Oid;

    public override async Task OnConnectedAsync()
    {
        var worker = Identify(Context.GetHttpContext());
        await Groups.AddToGroupAsync(Context.ConnectionId, worker == null ? Unidentified : GroupOf(worker));
        await base.OnConnectedAsync();
    }

    private Worker Identify(HttpContext context)
    {
        if (context == null)
        {
            return null;
        }
        var worker = store.SignedIn(context) ?? (Api.Query(context, "access_token") is { } token ? store.FromToken(token) : null);
        if (worker != null)
        {
            return worker;
        }
        try
        {
            var header = context.Request.Headers["BhId"].FirstOrDefault();
            if (string.IsNullOrEmpty(header))
            {
                return null;
            }
            var info = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(header)));
            var bhId = (string)info["bhId"];
            var country = (string)info["countryCode"];
            return store.Workers.Values.FirstOrDefault(w => bhId != null && w.Identity.BullhornId == bhId)
                ?? store.Workers.Values.FirstOrDefault(w => w.Identity.Country == country);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
