using Prism.Navigation;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Main;

public class WebBrowserViewModel : BaseViewModel, IInitialize
{
    private string _sourceUrl;

    public WebBrowserViewModel(IBaseViewModelDependencyContainer dependencyContainer)
        : base(dependencyContainer)
    {
    }

    public string TxtTitle { get; set; }

    public string SourceUrl 
    { 
        get => _sourceUrl;
        set => SetProperty(ref _sourceUrl, value);
    }

    public void Initialize(INavigationParameters parameters)
    {
        // Both values come from navigation parameters. Either one is null if the navigation did
        // not pass it.
        TxtTitle = parameters.GetValue<string>(NavigationUrlParameters.DocumentTitle);
        // Setting SourceUrl raises change notification, unlike TxtTitle, so a later TxtTitle
        // change would not refresh the view.
        SourceUrl = parameters.GetValue<string>(NavigationUrlParameters.DocumentUrl);
    }
}
