/*
 * Holds a page title and a document URL, both read from navigation parameters in Initialize and
 * exposed as change-notifying properties for binding.
 */
using Prism.Navigation;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Main;

public class WebBrowserViewModel : BaseViewModel, IInitialize
{
    /// <summary>
    /// Both backing fields stay unset until Initialize assigns them from the parameters.
    /// </summary>
    private string _sourceUrl;
    private string _txtTitle;

    public WebBrowserViewModel(IBaseViewModelDependencyContainer dependencyContainer)
        : base(dependencyContainer)
    {
    }

    public string TxtTitle
    {
        get => _txtTitle;
        set => SetProperty(ref _txtTitle, value);
    }

    public string SourceUrl 
    { 
        get => _sourceUrl;
        set => SetProperty(ref _sourceUrl, value);
    }

    public void Initialize(INavigationParameters parameters)
    {
        TxtTitle = parameters.GetValue<string>(NavigationUrlParameters.DocumentTitle);
        // Setting SourceUrl raises change notification, as TxtTitle does, so either change
        // refreshes the view.
        SourceUrl = parameters.GetValue<string>(NavigationUrlParameters.DocumentUrl);
    }
}
