// Stands in for the CalreTix app's server, which can't be had here: the REST API that the
// services of CalreTix.BusinessLogic call (paths of Constants.ApiConstants) and the SignalR hub
// of its background actions. Its data lives in memory, seeded from the JSON files in data/, and
// what the app sends is stored and answered back. It listens on the loopback address of the
// setting CALRETIX_API_URL (default http://127.0.0.1:5080/), the same setting that points the
// app's REST client at it.
//
// Sign-in: a call is signed in when its bearer token (a JWT; the signature is not checked) has
// the oid claim of a worker in data/workers.json.

using CalreTix.Stubs.Api;

const string UrlSetting = "CALRETIX_API_URL";
var url = new Uri(Environment.GetEnvironmentVariable(UrlSetting) is { Length: > 0 } setting ? setting : "http://127.0.0.1:5080/");
if (!url.IsLoopback)
{
    Console.Error.WriteLine($"{UrlSetting} must be a loopback address, such as http://127.0.0.1:5080/.");
    return 1;
}

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(url.GetLeftPart(UriPartial.Authority));
builder.Services.AddSingleton(Store.Load(Path.Combine(AppContext.BaseDirectory, "data")));
builder.Services.AddSignalR();

var app = builder.Build();
var store = app.Services.GetRequiredService<Store>();
Config.Map(app, store);
People.Map(app, store);
Timesheets.Map(app, store);
Pay.Map(app, store);
Expenses.Map(app, store);
Documents.Map(app, store);
Jobs.Map(app, store);
Onboarding.Map(app, store);
Background.Map(app, store);
Maps.Map(app, Path.Combine(AppContext.BaseDirectory, "data"));
app.Run();
return 0;
