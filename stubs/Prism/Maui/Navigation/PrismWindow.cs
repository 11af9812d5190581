// Stand-in for Prism's window: the window UsePrism creates for the application, with its first navigation.
using Microsoft.Maui.Controls;

namespace Prism.Navigation;

public class PrismWindow : Window
{
    public PrismWindow()
    {
        ModalPopping += OnModalPopping;
    }

    /// <summary>The window being created, for the first navigation to reach before MAUI lists it in Application.Windows.</summary>
    internal static PrismWindow? Creating { get; set; }

    /// <summary>The first navigation (given with PrismAppBuilder.CreateWindow); its page becomes this window's page.</summary>
    public Task<INavigationResult> InitialNavigation { get; internal set; } = Task.FromResult<INavigationResult>(new NavigationResult());

    /// <summary>
    /// The device's back button pops a modal page itself: that pop is cancelled and the page's navigation
    /// service goes back instead, so the pages and view models are told (OnNavigatedFrom/To with the back
    /// parameters, IDestructible).
    /// </summary>
    private void OnModalPopping(object? sender, ModalPoppingEventArgs e)
    {
        if (PageNavigationService.PoppingModal)
        {
            return;
        }

        e.Cancel = true;
        _ = Xaml.Navigation.GetNavigationService(e.Modal).GoBackAsync();
    }
}
