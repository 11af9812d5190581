// Stand-in for Prism.Navigation.NavigationException: why a navigation could not be done.
using Microsoft.Maui.Controls;

namespace Prism.Navigation;

public class NavigationException : Exception
{
    public const string CannotPopApplicationMainPage = "Cannot pop the application's main page.";
    public const string NoPageIsRegistered = "No page has been registered for navigation with the given name.";
    public const string RelativeNavigationRequiresNavigationPage = "Removing pages with '../' is only supported within a NavigationPage.";
    public const string GoBackToPageNotFound = "The page to go back to is not in the navigation stack.";
    public const string NoApplication = "There is no application whose window can show the page.";

    /// <summary>
    /// Prism's class also has constructors that take an inner exception; this stub has none.
    /// </summary>
    public NavigationException(string message, Page? page = null)
        : base(message)
    {
        Page = page;
    }

    public Page? Page { get; }
}
