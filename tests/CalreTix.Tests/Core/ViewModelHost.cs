using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.SearchJobManagement;
using Microsoft.Extensions.DependencyInjection;

namespace CalreTix.Tests.Core;

/// <summary>
/// Resolves view models by DI as the app does, with the real configuration, REST client and job
/// service talking to a loopback HTTP listener. The services a step only passes through (SQLite,
/// navigation, texts, analytics, cache, sign-in) are stand-ins that answer what they are told.
/// </summary>
public sealed class ViewModelHost : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly ServiceProvider _services;

    public ViewModelHost(Dictionary<string, object> sqLiteAnswers = null)
    {
        var port = FreePort();
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        _listener.Start();
        Configuration = new ConfigurationService();
        Configuration.Configuration.ApiBaseUrl = new List<ApiDetail> { new() { BuildType = Configuration.Configuration.BuildType, Url = $"http://127.0.0.1:{port}/" } };
        SqLite = StandIn.For<ISqLiteService>(sqLiteAnswers);

        var restApiClient = new RestApiClient(Configuration, StandIn.For<IAuthenticationService>(), StandIn.For<IGetUserDetailSql>(), new Logger());
        _services = new ServiceCollection()
            .AddSingleton<ILogger, Logger>()
            .AddSingleton<IConfigurationService>(Configuration)
            .AddSingleton<ISearchJobService>(new SearchJobsService(restApiClient, Configuration, StandIn.For<ICacheService>()))
            .AddSingleton(SqLite)
            .AddSingleton<IColors>(new CalreTix.Core.Services.Colors(StandIn.For<IThemes>()))
            .AddSingleton(StandIn.For<ILocalizationService>())
            .AddSingleton(StandIn.For<IAnalyticsService>())
            .AddSingleton(StandIn.For<INavigationService>())
            .AddTransient<SearchJobSetViewModel>()
            .AddTransient<SavedJobViewModel>()
            .BuildServiceProvider();
    }

    public ConfigurationService Configuration { get; }

    public ISqLiteService SqLite { get; }

    public T Get<T>() => _services.GetRequiredService<T>();

    public void Dispose()
    {
        _services.Dispose();
        _listener.Close();
    }

    public record Received(string Method, string PathAndQuery, string Body);

    /// <summary>
    /// Waits up to ten seconds for the next request and answers it with status 200 and the body.
    /// </summary>
    public async Task<Received> Answer(string body)
    {
        var context = await _listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10));
        using var reader = new StreamReader(context.Request.InputStream);
        var received = new Received(context.Request.HttpMethod, context.Request.Url!.PathAndQuery, await reader.ReadToEndAsync());
        var bytes = Encoding.UTF8.GetBytes(body);
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
        return received;
    }

    /// <summary>
    /// Completes once the view model has finished what it started: when IsBusy next turns false.
    /// </summary>
    public static Task Done(BaseViewModel viewModel)
    {
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        PropertyChangedEventHandler handler = null;
        handler = (_, e) =>
        {
            if (e.PropertyName == nameof(viewModel.IsBusy) && !viewModel.IsBusy)
            {
                viewModel.PropertyChanged -= handler;
                done.TrySetResult();
            }
        };
        viewModel.PropertyChanged += handler;
        return done.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    private static int FreePort()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        var port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }
}

/// <summary>
/// An interface whose methods answer from a table by method name, else with nothing: a completed
/// task, null or the type's default. Every call is recorded.
/// </summary>
public class StandIn : DispatchProxy
{
    private Dictionary<string, object> _answers = new();

    public List<(string Method, object[] Arguments)> Calls { get; } = new();

    public static T For<T>(Dictionary<string, object> answers = null) where T : class
    {
        var standIn = Create<T, StandIn>();
        ((StandIn)(object)standIn)._answers = answers ?? new();
        return standIn;
    }

    public static StandIn Of(object standIn) => (StandIn)standIn;

    protected override object Invoke(MethodInfo method, object[] args)
    {
        Calls.Add((method.Name, args));
        _answers.TryGetValue(method.Name, out var answer);
        var type = method.ReturnType;
        if (type == typeof(Task))
            return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
        {
            var result = type.GetGenericArguments()[0];
            return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(result).Invoke(null, new[] { answer ?? Default(result) });
        }
        return answer ?? Default(type);
    }

    private static object Default(Type type) => type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
}
