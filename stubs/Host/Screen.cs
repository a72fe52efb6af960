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
    /// The screen, or the part of it a path names ("Groups[1]").
    /// </summary>
    public string Describe(string path = null)
    {
        var viewModel = path is null || ViewModel is null ? ViewModel : Value(ViewModel, path);
        if (viewModel is null)
        {
            return "[no screen]";
        }
        var text = new StringBuilder($"== {viewModel.GetType().Name}{(PopupService.OpenPopups.Count > 0 ? " (popup)" : string.Empty)}\n");
        var commands = new List<string>();
        foreach (var property in Properties(viewModel))
        {
            object value;
            try
            {
                value = property.GetValue(viewModel);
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

    /// <summary>
    /// Sets a property of the view model, or of a part of it ("Block.Text").
    /// </summary>
    public void Set(string name, string value)
    {
        var owner = Owner(ref name);
        var property = owner.GetType().GetProperty(name) ?? throw new ArgumentException($"No property {name}.");
        property.SetValue(owner, Argument(value, property.PropertyType));
    }

    public void Run(string name, string argument)
    {
        var owner = Owner(ref name);
        var command = owner.GetType().GetProperty(name)?.GetValue(owner) as ICommand ?? throw new ArgumentException($"No command {name}.");
        var parameterType = command.GetType().IsGenericType ? command.GetType().GetGenericArguments()[0] : typeof(object);
        command.Execute(argument is not null ? Argument(argument, parameterType) : parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null);
    }

    /// <summary>
    /// The back button of the phone: the open popup's view model closes it, else the page's.
    /// </summary>
    public void Back()
    {
        if (ViewModel is BaseViewModel viewModel && PopupService.OpenPopups.Count > 0)
        {
            viewModel.IsClosePopup = true;
        }
        else
        {
            Shell.Current.SendBackButtonPressed();
        }
    }

    private object Argument(string text, Type type)
    {
        if (text.StartsWith('@'))
        {
            return Value(ViewModel, text[1..]);
        }
        var target = Nullable.GetUnderlyingType(type) ?? type;
        return target == typeof(object) || target == typeof(string) ? text
            : target.IsEnum ? Enum.Parse(target, text)
            : Convert.ChangeType(text, target, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The part of the view model that a dotted name's last member belongs to; name becomes that member.
    /// </summary>
    private object Owner(ref string name)
    {
        var dot = name.LastIndexOf('.');
        var owner = dot < 0 ? ViewModel : Value(ViewModel, name[..dot]);
        name = name[(dot + 1)..];
        return owner;
    }

    /// <summary>
    /// A value reached from the view model by a path such as "Items[2]" or "Groups[1].Categories[0]".
    /// </summary>
    private static object Value(object value, string path)
    {
        foreach (var step in path.Split('.'))
        {
            var parts = step.Split('[', ']');
            value = value.GetType().GetProperty(parts[0])?.GetValue(value) ?? throw new ArgumentException($"No property {parts[0]}.");
            if (parts.Length > 1)
            {
                value = ((IEnumerable)value).Cast<object>().ElementAt(int.Parse(parts[1]));
            }
        }
        return value;
    }

    private static IEnumerable<PropertyInfo> Properties(object viewModel)
        => viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetIndexParameters().Length == 0 && (p.DeclaringType != typeof(BaseViewModel) || p.Name is "CloseCommand" or "IsBusy"))
            .OrderBy(p => p.Name);

    private static string Shorten(string text) => text.Length > 40 ? text[..40] + "…" : text;

    private static string Summary(object item)
    {
        if (item is null or string or ValueType)
        {
            return item?.ToString() ?? "null";
        }
        var values = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetIndexParameters().Length == 0 && (p.PropertyType == typeof(string) || p.PropertyType.IsValueType))
            .Select(p => { try { return (p.Name, Value: p.GetValue(item)); } catch { return (p.Name, Value: null); } })
            .Where(p => p.Value is not null and not false && !Equals(p.Value, string.Empty) && !Equals(p.Value, 0))
            .Take(4)
            .Select(p => $"{p.Name}={Shorten(p.Value.ToString())}");
        return $"{item.GetType().Name} {string.Join(", ", values)}";
    }
}
