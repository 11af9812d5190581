using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;

namespace Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;

/// <summary>
/// Adds the dialog manager that settings pages use to ask about unsaved changes.
/// </summary>
public interface ISettingsBaseViewModelDependencyContainer : IBaseViewModelDependencyContainer
{
    IDialogManager DialogManager { get; }
    II18nManager I18nManager { get; }
}
