// Stand-in for Prism.Navigation.NavigationParameters: values handed to the pages of a navigation.
using System.Collections;
using System.Globalization;

namespace Prism.Navigation;

public interface INavigationParameters : IEnumerable<KeyValuePair<string, object?>>
{
    void Add(string key, object? value);

    bool ContainsKey(string key);

    /// <summary>The value under <paramref name="key"/> as <typeparamref name="T"/>; default when missing.</summary>
    T GetValue<T>(string key);
}

public enum NavigationMode
{
    Back,
    New
}

public static class KnownNavigationParameters
{
    public const string UseModalNavigation = "useModalNavigation";

    public const string Animated = "animated";
}

public class NavigationParameters : INavigationParameters
{
    private readonly List<KeyValuePair<string, object?>> _entries = new();

    public NavigationParameters()
    {
    }

    /// <summary>Reads a query such as "?a=1&amp;b=two" (values stay strings until read).</summary>
    public NavigationParameters(string? query)
    {
        if (string.IsNullOrWhiteSpace(query))
        {
            return;
        }

        foreach (var pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var separator = pair.IndexOf('=');
            var key = Uri.UnescapeDataString(separator < 0 ? pair : pair[..separator]);
            var value = separator < 0 ? string.Empty : Uri.UnescapeDataString(pair[(separator + 1)..]);
            Add(key, value);
        }
    }

    /// <summary>Set by the navigation service for the pages it navigates; read with GetNavigationMode().</summary>
    internal NavigationMode? NavigationMode { get; set; }

    public void Add(string key, object? value) => _entries.Add(new KeyValuePair<string, object?>(key, value));

    public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

    public T GetValue<T>(string key)
    {
        foreach (var entry in _entries)
        {
            if (entry.Key == key)
            {
                return Convert<T>(entry.Value);
            }
        }

        return default!;
    }

    public IEnumerator<KeyValuePair<string, object?>> GetEnumerator() => _entries.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private static T Convert<T>(object? value)
    {
        switch (value)
        {
            case null:
                return default!;
            case T typed:
                return typed;
        }

        var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (target.IsEnum)
        {
            return (T)(value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, value));
        }

        return (T)System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
    }
}

public static class INavigationParametersExtensions
{
    /// <summary>Whether the page receiving the parameters was navigated to anew or gone back to.</summary>
    public static NavigationMode GetNavigationMode(this INavigationParameters parameters) =>
        (parameters as NavigationParameters)?.NavigationMode
        ?? throw new ArgumentException("The navigation mode is only known for parameters handed over by a navigation.", nameof(parameters));
}
