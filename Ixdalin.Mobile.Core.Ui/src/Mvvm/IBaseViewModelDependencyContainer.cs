/*
 * Bundles the services a base view model uses into one object with five read-only properties:
 * navigation, translation, popup pages, page dialogs and logging.
 */
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Core.Ui.Mvvm
{
    public interface IBaseViewModelDependencyContainer
    {
        INavigationService NavigationService { get; }
        II18nManager I18NManager { get; }
        IPopupPageManager PopupPageManager { get; }
        IPageDialogService PageDialogService { get; }
        ILogger Logger { get; }
    }
}
