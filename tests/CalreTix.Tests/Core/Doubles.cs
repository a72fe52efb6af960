using System.Reflection;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Storage;

namespace CalreTix.Tests.Core;

/// <summary>
/// Hands back the key it is asked for, so a test can tell which message a rule chose.
/// </summary>
public class KeyLocalization : ILocalizationService
{
    public string GetLocalizedString(string key) => key;

    public Task<string> GetLanguageCodeSelectedCountry(CalreTix.BusinessLogic.Models.Configuration.AppCountries appCountries = null) => Task.FromResult("es");
}

/// <summary>
/// The phone's secure storage, kept in memory.
/// </summary>
public class MemorySecureStorage : ISecureStorage
{
    public Dictionary<string, string> Values { get; } = new();

    public Task<string?> GetAsync(string key) => Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);

    public Task SetAsync(string key, string value)
    {
        Values[key] = value;
        return Task.CompletedTask;
    }

    public bool Remove(string key) => Values.Remove(key);

    public void RemoveAll() => Values.Clear();
}

/// <summary>
/// A stand-in for a wide interface: it answers the members a test names and refuses any other.
/// </summary>
public class Answering<T> : DispatchProxy where T : class
{
    private Dictionary<string, Func<object?[]?, object?>> _answers = new();

    public static T With(Dictionary<string, Func<object?[]?, object?>> answers)
    {
        var proxy = Create<T, Answering<T>>();
        ((Answering<T>)(object)proxy)._answers = answers;
        return proxy;
    }

    protected override object? Invoke(MethodInfo? method, object?[]? args) =>
        _answers.TryGetValue(method!.Name, out var answer) ? answer(args) : throw new NotSupportedException(method.Name);
}
