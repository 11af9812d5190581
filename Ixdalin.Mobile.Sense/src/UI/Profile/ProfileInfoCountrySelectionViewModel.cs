/*
 * Adds a translated title and a close command to the inherited country selection behaviour for the
 * profile address screen; closing navigates back modally with animation.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Sdk.Core;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.UI.Onboarding;

namespace Ixdalin.Mobile.Sense.UI.Profile
{
    public class ProfileInfoCountrySelectionViewModel : CountrySelectionViewModel
    {
        public ProfileInfoCountrySelectionViewModel(IBaseViewModelDependencyContainer dependencyContainer,
            ICodeListManager codeListManager): base(dependencyContainer, codeListManager)
        {
            CommandClose = new LockedAsyncCommand(OnCloseAsync);
        }

        public ICommand CommandClose { get; }

        public string TxtTitle => I18NManager.Translate("profile_info_address_country");

        private Task OnCloseAsync()
        {
            // Prism reads these keys so the back navigation pops a modal page and animates it.
            NavigationParameters propertiesSave = new NavigationParameters
            {
                { "useModalNavigation", true },
                { "animated", true }
            };

            // The navigation task is returned rather than awaited, so the command finishes when
            // the back navigation does.
            return NavigationService.GoBackAsync(propertiesSave);
        }
    }
}
