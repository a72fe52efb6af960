// Stands in for the phone's screen (see Phone.cs): what is on top (the open popup, else the
// current page), shown as its view model's values and commands, and the taps and typing that
// reach that view model.
using System.Collections;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using CalreTix.Core.ViewModels.Base;
using CommunityToolkit.Maui;

namespace CalreTix.Stubs.Host;

public class Screen(Phone phone)
{
    /// <summary>
    /// The open popup's view model, else the current page's.
    /// </summary>
    public object ViewModel => PopupService.OpenPopups.LastOrDefault()?.BindingContext ?? Shell.Current?.CurrentPage?.BindingContext;

    /// <summary>
    /// Waits until the app has stopped moving: the same screen, not busy, for a moment.
    /// </summary>
    public async Task SettleAsync(int timeoutMilliseconds = 15000)
    {
        var quietSince = DateTime.Now;
        var last = ViewModel;
        for (var waited = 0; waited < timeoutMilliseconds; waited += 100)
        {
            await Task.Delay(100);
            if (!ReferenceEquals(ViewModel, last) || ViewModel is BaseViewModel { IsBusy: true })
            {
                last = ViewModel;
                quietSince = DateTime.Now;
            }
            else if (DateTime.Now - quietSince > TimeSpan.FromMilliseconds(700))
            {
                return;
            }
        }
    }

    /// <summary>
    /// The screen, or one thing on it: a path from the view model, such as "Steps[1]" or
    /// "PopupWindowItemSource[0].Fields[2]".
    /// </summary>
    public string Describe(string path = null)
    {
        string text = null;
        phone.OnUiThread(() => text = DescribeOnUiThread(path));
        return text;
    }

    private string DescribeOnUiThread(string path)
    {
        var target = path is null ? ViewModel : Resolve(path).Value;
        if (target is null)
        {
            return path is null ? "[no screen]" : $"[{path} is empty]";
        }
        var text = new StringBuilder(path is null ? $"== {target.GetType().Name}{(PopupService.OpenPopups.Count > 0 ? " (popup)" : string.Empty)}\n" : $"== {path}: {target.GetType().Name}\n");
        var commands = new List<string>();
        foreach (var property in Properties(target))
        {
            object value;
            try
            {
                value = property.GetValue(target);
            }
            catch
            {
                continue;
            }
            if (value is ICommand)
            {
                commands.Add(property.Name);
            }
            else if (value is string or bool or int or long or double or decimal or DateTime or Enum && !Equals(value, string.Empty))
            {
                text.Append($"  {property.Name} = {Shorten(value.ToString())}\n");
            }
            else if (value is IEnumerable items and not string)
            {
                var list = items.Cast<object>().ToList();
                if (list.Count > 0)
                {
                    text.Append($"  {property.Name}: {list.Count} item(s)\n");
                    for (var index = 0; index < list.Count && index < 10; index++)
                    {
                        text.Append($"    [{index}] {Summary(list[index])}\n");
                    }
                }
            }
        }
        text.Append($"  commands: {string.Join(", ", commands)}");
        return text.ToString();
    }

    public void Set(string path, string value) => phone.OnUiThread(() =>
    {
        var (owner, property, _) = Resolve(path);
        property.SetValue(owner, Argument(value, property.PropertyType));
    });

    public void Run(string path, string argument) => phone.OnUiThread(() =>
    {
        var command = Resolve(path).Value as ICommand ?? throw new ArgumentException($"No command {path}.");
        var parameterType = command.GetType().IsGenericType ? command.GetType().GetGenericArguments()[0] : typeof(object);
        command.Execute(argument is not null ? Argument(argument, parameterType) : parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null);
    });

    /// <summary>
    /// Follows a path of properties and list items from the view model: "Name", "Name[2]",
    /// "Name[2][0]", "Name[2].Other".
    /// </summary>
    private (object Owner, PropertyInfo Property, object Value) Resolve(string path)
    {
        object owner = null, value = ViewModel;
        PropertyInfo property = null;
        foreach (var step in path.Split('.'))
        {
            var parts = step.Split('[', ']');
            owner = value;
            property = Property(owner?.GetType(), parts[0]) ?? throw new ArgumentException($"No property {parts[0]} on {owner?.GetType().Name}.");
            value = property.GetValue(owner);
            foreach (var index in parts.Skip(1).Where(part => part.Length > 0))
            {
                value = ((IEnumerable)value).Cast<object>().ElementAt(int.Parse(index));
            }
        }
        return (owner, property, value);
    }

    /// <summary>
    /// A property by name; where a view model hides its base's property (its own CloseCommand), its own.
    /// </summary>
    private static PropertyInfo Property(Type type, string name)
    {
        for (; type is not null; type = type.BaseType)
        {
            if (type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is { } property)
            {
                return property;
            }
        }
        return null;
    }

    /// <summary>
    /// A tap on a command of the screen that the caller holds.
    /// </summary>
    public void Tap(ICommand command, object argument = null) => phone.OnUiThread(() => command.Execute(argument));

    /// <summary>
    /// The back button of the phone: the open popup's view model closes it, else the page's.
    /// </summary>
    public void Back() => phone.OnUiThread(() =>
    {
        if (ViewModel is BaseViewModel viewModel && PopupService.OpenPopups.Count > 0)
        {
            viewModel.IsClosePopup = true;
        }
        else
        {
            Shell.Current.SendBackButtonPressed();
        }
    });

    private object Argument(string text, Type type)
    {
        if (text.StartsWith('@'))
        {
            return Resolve(text[1..]).Value;
        }
        var target = Nullable.GetUnderlyingType(type) ?? type;
        return target == typeof(object) || target == typeof(string) ? text
            : target.IsEnum ? Enum.Parse(target, text)
            : Convert.ChangeType(text, target, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static IEnumerable<PropertyInfo> Properties(object target)
        => target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetIndexParameters().Length == 0 && (p.DeclaringType != typeof(BaseViewModel) || p.Name is "CloseCommand" or "IsBusy"))
            .OrderBy(p => p.Name);

    /// <summary>
    /// What a list shows of an item first.
    /// </summary>
    private static readonly string[] Telling = ["Type", "Hint", "Text", "Title", "Header", "Name", "DisplayText", "Description", "Status"];

    private static string Shorten(string text) => text.Length > 40 ? text[..40] + "…" : text;

    private static string Summary(object item)
    {
        if (item is null or string or ValueType)
        {
            return item?.ToString() ?? "null";
        }
        var values = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetIndexParameters().Length == 0 && (p.PropertyType == typeof(string) || p.PropertyType.IsValueType))
            .OrderBy(p => Array.IndexOf(Telling, p.Name) is var rank and >= 0 ? rank : Telling.Length)
            .Select(p => { try { return (p.Name, Value: p.GetValue(item)); } catch { return (p.Name, Value: null); } })
            .Where(p => p.Value is not null and not false && !Equals(p.Value, string.Empty) && !Equals(p.Value, 0))
            .Take(4)
            .Select(p => $"{p.Name}={Shorten(p.Value.ToString())}");
        return $"{item.GetType().Name} {string.Join(", ", values)}";
    }
}
