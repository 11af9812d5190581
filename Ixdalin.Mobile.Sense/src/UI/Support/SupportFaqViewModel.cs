using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.UI.Settings;
using System.Windows.Input;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Support
{
    /// <summary>
    /// View model for the support faq page.
    /// </summary>
    internal class SupportFaqViewModel : SettingsBaseViewModel, IInitialize
    {
        /// <summary>
        /// Gets the command to navigate to the faq.
        /// </summary>
        public ICommand CommandNavigateToFaq { get; }

        /// <summary>
        /// Gets the text for the title.
        /// </summary>
        public string TxtTitle => I18NManager.Translate("support_faq_title");

        /// <summary>
        /// Gets the text for the general faqs title.
        /// </summary>
        public string TxtFaqGeneral => I18NManager.Translate("support_faq_general");

        /// <summary>
        /// Gets the text for the sense faqs title.
        /// </summary>
        public string TxtFaqSense => I18NManager.Translate("support_faq_sense");

        /// <summary>
        /// Gets the text for the Waves faqs title.
        /// </summary>
        public string TxtFaqWaves => I18NManager.Translate("support_faq_waves");

        /// <summary>
        /// Gets the text for the Healthbox Go faq title.
        /// </summary>
        public string TxtFaqHealthboxGo => I18NManager.Translate("support_faq_healthbox_go");

        /// <summary>
        /// Constructor.
        /// </summary>
        public SupportFaqViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer)
        {
            // The parameter type is nullable FaqEnum, so the handler can reject a missing value
            // rather than throw.
            CommandNavigateToFaq = new LockedAsyncCommand<FaqEnum?>(OnNavigateToFaqAsync);
        }

        /// <inheritdoc/>
        public void Initialize(INavigationParameters parameters)
        {
            // Every category cell shares the same icon, color and command and differs only in its
            // title and FaqEnum parameter, which decides the page the tap opens.
            GroupedListButtonCell faqGeneral = new GroupedListButtonCell()
            {
                Title = TxtFaqGeneral,
                Icon = "\uE921",
                IconColor = SenseColors.BlueForeground,
                CommandOnClick = CommandNavigateToFaq,
                CommandOnClickParameter = FaqEnum.GeneralSense,
            };

            GroupedListButtonCell faqHealthboxGo = new GroupedListButtonCell()
            {
                Title = TxtFaqHealthboxGo,
                Icon = "\uE921",
                IconColor = SenseColors.BlueForeground,
                CommandOnClick = CommandNavigateToFaq,
                CommandOnClickParameter = FaqEnum.HealthboxGo,
            };

            GroupedListButtonCell faqSense = new GroupedListButtonCell()
            {
                Title = TxtFaqSense,
                Icon = "\uE921",
                IconColor = SenseColors.BlueForeground,
                CommandOnClick = CommandNavigateToFaq,
                CommandOnClickParameter = FaqEnum.Sense,
            };

            GroupedListButtonCell faqWaves = new GroupedListButtonCell()
            {
                Title = TxtFaqWaves,
                Icon = "\uE921",
                IconColor = SenseColors.BlueForeground,
                CommandOnClick = CommandNavigateToFaq,
                CommandOnClickParameter = FaqEnum.Waves,
            };

            // The cells are shown in the order listed here (General, Healthbox Go, Sense, Waves),
            // not in the order they are declared above.
            var cellsGroup = CreateCellsGroup(new List<Core.Ui.Models.CellModels.BaseCell>()
            {
                faqGeneral,
                faqHealthboxGo,
                faqSense,
                faqWaves,
            });

            // Replacing Items means a repeated Initialize shows the four categories once, not
            // twice.
            Items.ReplaceWith(cellsGroup);
        }

        /// <summary>
        /// Gets the task that navigates to the faq list.
        /// </summary>
        private Task OnNavigateToFaqAsync(FaqEnum? faq)
        {
            // Without a category the tap does nothing, since the list page needs SelectedFaq to
            // choose its titles.
            if (faq.HasValue)
            {
                NavigationParameters navParam = new NavigationParameters
                {
                    { NavigationUrlParameters.SelectedFaq, faq },
                };

                return NavigationService.NavigateAsync(NavigationUrls.SupportFaqList, navParam);
            }

            return Task.CompletedTask;
        }
    }
}
