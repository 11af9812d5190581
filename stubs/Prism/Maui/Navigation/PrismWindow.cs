// Stand-in for Prism's window: the window UsePrism creates for the application, with its first navigation.
using Microsoft.Maui.Controls;

namespace Prism.Navigation;

public class PrismWindow : Window
{
    /// <summary>The window being created, for the first navigation to reach before MAUI lists it in Application.Windows.</summary>
    internal static PrismWindow? Creating { get; set; }

    /// <summary>The first navigation (given with PrismAppBuilder.CreateWindow); its page becomes this window's page.</summary>
    public Task<INavigationResult> InitialNavigation { get; internal set; } = Task.FromResult<INavigationResult>(new NavigationResult());
}
