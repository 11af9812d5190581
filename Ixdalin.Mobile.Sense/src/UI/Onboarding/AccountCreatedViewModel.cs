/*
 * Backs the screen shown after an account is created: it exposes translated captions, takes the
 * user's email from the navigation parameters each time the page is shown, and offers a login
 * command that replaces the whole navigation stack with the onboarding page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Onboarding
{
    #pragma warning disable CS0649
    internal class AccountCreatedViewModel : BaseViewModel, INavigationAware
    {
        private string _userEmail;

        #region -- Constructors --

        public AccountCreatedViewModel(IBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer)
        {
            CommandLogin = new LockedAsyncCommand(OnLoginAsync);
        }
        #endregion

        #region -- Public properties --

        public string TxtAccountCreated => I18NManager.Translate("account_create");

        public string TxtActivationMail => I18NManager.Translate("account_activation");

        public string TxtContinue => I18NManager.Translate("account_message");

        public string TxtLogin => I18NManager.Translate("onboarding_login");

        public ICommand CommandLogin { get; }

        public string UserEmail
        {
            get => _userEmail;

            // Private setter, so the email only changes through OnNavigatedTo; SetProperty raises
            // the change notification for the bound view.
            private set => SetProperty(ref _userEmail, value, nameof(UserEmail));
        }

        #endregion

        #region -- Overrides --

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Read on every arrival at the page, so a new navigation overwrites any earlier email.
            UserEmail = parameters.GetValue<string>(NavigationUrlParameters.AccountCreatedParameter);
        }

        #endregion

        #region -- Private helpers --

        private Task OnLoginAsync()
        {
            return NavigationService.NavigateAsync($@"app:///{NavigationUrls.FormsNavigation}/{NavigationUrls.Onboarding}");
        }
        #endregion
    }
}
