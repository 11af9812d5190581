// Stand-in for Prism.Navigation.INavigationService and its result.
namespace Prism.Navigation;

/// <summary>
/// Navigates from the page it belongs to: relative names ("Page", "../Page", "../../"), absolute
/// URIs ("/A/B", "app:///A/B") that replace the window's page, and back.
/// </summary>
public interface INavigationService
{
    Task<INavigationResult> NavigateAsync(string name);

    Task<INavigationResult> NavigateAsync(string name, INavigationParameters? parameters);

    Task<INavigationResult> GoBackAsync();

    Task<INavigationResult> GoBackAsync(INavigationParameters? parameters);

    Task<INavigationResult> GoBackToRootAsync(INavigationParameters? parameters);

    Task<INavigationResult> GoBackToAsync(string name, INavigationParameters? parameters);
}

public interface INavigationResult
{
    bool Success { get; }

    Exception? Exception { get; }
}

public class NavigationResult : INavigationResult
{
    public NavigationResult(Exception? exception = null)
    {
        Exception = exception;
    }

    public bool Success => Exception is null;

    public Exception? Exception { get; }
}
