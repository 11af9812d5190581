/*
 * Groups the navigation, translation, popup, page-dialog and logging services behind
 * IBaseViewModelDependencyContainer. Each of the five is stored once in the constructor and
 * exposed through a get-only property, so the set cannot change after construction.
 */
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Managers;

namespace Ixdalin.Mobile.Sense.DependencyContainers;

public class BaseViewModelDependencyContainer : IBaseViewModelDependencyContainer
{
    public BaseViewModelDependencyContainer(INavigationService navigationService, II18nManager i18NManager, IPopupPageManager popupPageManager, IPageDialogService pageDialogService, ILogger logger)
    {
        NavigationService = navigationService;
        I18NManager = i18NManager;
        PopupPageManager = popupPageManager;
        PageDialogService = pageDialogService;
        Logger = logger;
    }

    public INavigationService NavigationService { get; }
    public II18nManager I18NManager { get; }
    public IPopupPageManager PopupPageManager { get; }
    public IPageDialogService PageDialogService { get; }
    public ILogger Logger { get; }
}
