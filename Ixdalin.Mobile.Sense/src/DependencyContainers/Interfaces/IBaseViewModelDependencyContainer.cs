using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.Managers;

namespace Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;

/// <summary>
/// The services every view model needs, bundled so a view model takes one constructor argument.
/// </summary>
public interface IBaseViewModelDependencyContainer
{
    INavigationService NavigationService { get; }
    II18nManager I18NManager { get; }
    IPopupPageManager PopupPageManager { get; }
    IPageDialogService PageDialogService { get; }
    ILogger Logger { get; }
}
