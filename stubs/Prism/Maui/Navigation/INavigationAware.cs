// Stand-in for Prism's navigation lifecycle interfaces, called on a page and on its view model.
namespace Prism.Navigation;

/// <summary>Told when its page is navigated away from and to.</summary>
public interface INavigatedAware
{
    void OnNavigatedFrom(INavigationParameters parameters);

    void OnNavigatedTo(INavigationParameters parameters);
}

public interface INavigationAware : INavigatedAware
{
}

/// <summary>Called once its page has been created for a navigation, before the page is shown.</summary>
public interface IInitialize
{
    void Initialize(INavigationParameters parameters);
}

/// <summary>Awaited once its page has been created for a navigation, before the page is shown.</summary>
public interface IInitializeAsync
{
    Task InitializeAsync(INavigationParameters parameters);
}

/// <summary>Called when its page leaves navigation for good (popped, removed or replaced).</summary>
public interface IDestructible
{
    void Destroy();
}
