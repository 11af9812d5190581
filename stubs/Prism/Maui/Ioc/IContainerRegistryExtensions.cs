// Stand-in for Prism.Ioc's RegisterForNavigation: pages (with their view models) that navigation can create by name.
using Microsoft.Maui.Controls;
using Prism.Navigation;

namespace Prism.Ioc;

public static class IContainerRegistryExtensions
{
    /// <summary>Registers the page under <paramref name="name"/> (its type name when not given).</summary>
    public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string? name = null)
        where TView : Page =>
        RegisterForNavigation(containerRegistry, typeof(TView), null, name);

    /// <summary>Registers the page; navigation sets a view model resolved from the container as its BindingContext.</summary>
    public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string? name = null)
        where TView : Page
        where TViewModel : class =>
        RegisterForNavigation(containerRegistry, typeof(TView), typeof(TViewModel), name);

    private static IContainerRegistry RegisterForNavigation(IContainerRegistry containerRegistry, Type viewType, Type? viewModelType, string? name)
    {
        name ??= viewType.Name;
        containerRegistry.Register(typeof(object), viewType, name);
        PageNavigationRegistry.Register(name, viewType, viewModelType);
        return containerRegistry;
    }
}
