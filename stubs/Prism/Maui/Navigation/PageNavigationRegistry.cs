// Stand-in for Prism's navigation registry: which page (and view model) a navigation name stands for.
namespace Prism.Navigation;

internal static class PageNavigationRegistry
{
    internal sealed record Registration(string Name, Type ViewType, Type? ViewModelType);

    private static readonly Dictionary<string, Registration> ByName = new();

    internal static void Register(string name, Type viewType, Type? viewModelType)
    {
        lock (ByName)
        {
            ByName[name] = new Registration(name, viewType, viewModelType);
        }
    }

    internal static Registration? Find(string name)
    {
        lock (ByName)
        {
            return ByName.GetValueOrDefault(name);
        }
    }

    /// <summary>The view model registered with the page type (a page may be registered under several names).</summary>
    internal static Type? FindViewModelType(Type viewType)
    {
        lock (ByName)
        {
            return ByName.Values.FirstOrDefault(r => r.ViewType == viewType && r.ViewModelType is not null)?.ViewModelType;
        }
    }
}
