using Castle.Core.Internal;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Models;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.UI.Settings;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.UI.Support
{
    /// <summary>
    /// View model for the support faq list page.
    /// </summary>
    internal class SupportFaqListViewModel : SettingsBaseViewModel, IInitialize
    {
        /// <summary>
        /// Gets the command that handles navigation to the faq detail.
        /// </summary>
        public ICommand CommandNavigateToFaqDetail { get; }

        /// <summary>
        /// File manager.
        /// </summary>
        private readonly IFileManager _fileManager;

        /// <summary>
        /// The type of faq we want to see the list of titles for.
        /// </summary>
        private FaqEnum _faqType;

        /// <summary>
        /// Gets the text for the title.
        /// </summary>
        public string TxtTitle
        {
            get
            {
                switch (_faqType)
                {
                    case FaqEnum.GeneralSense:
                        return TxtFaqGeneral;
                    case FaqEnum.Sense:
                        return TxtFaqSense;
                    case FaqEnum.HealthboxGo:
                        return TxtFaqHealthboxGo;
                    case FaqEnum.Waves:
                        return TxtFaqWaves;
                    default:
                        // A category with no matching case gets an empty title and no exception.
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the text to show when there is an error loading faq titles.
        /// </summary>
        public string TxtEmptyListMessage => I18NManager.Translate("error_general_message");

        /// <summary>
        /// Gets the text for the Frequently Asked Questions title.
        /// </summary>
        public string TxtFaqGeneral => I18NManager.Translate("support_faq_general");

        /// <summary>
        /// Gets the text for the Frequently Asked Questions title.
        /// </summary>
        public string TxtFaqSense => I18NManager.Translate("support_faq_sense");

        /// <summary>
        /// Gets the text for the Frequently Asked Questions title.
        /// </summary>
        public string TxtFaqWaves => I18NManager.Translate("support_faq_waves");

        /// <summary>
        /// Gets the text for the Frequently Asked Questions title.
        /// </summary>
        public string TxtFaqHealthboxGo => I18NManager.Translate("support_faq_healthbox_go");

        /// <summary>
        /// Constructor.
        /// </summary>
        public SupportFaqListViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IFileManager fileManager) : base(dependencyContainer)
        {
            _fileManager = fileManager;

            // LockedAsyncCommand takes a nullable parameter, so a missing or mismatched click
            // parameter arrives as null instead of failing the cast.
            CommandNavigateToFaqDetail = new LockedAsyncCommand<FaqTitleAndFilePath?>(OnNavigateToFaqDetailAsync);
        }

        /// <inheritdoc/>
        public void Initialize(INavigationParameters parameters)
        {
            // The category must be read before TxtTitle is raised and before the titles are
            // loaded, since both depend on _faqType.
            _faqType = parameters.GetValue<FaqEnum>(NavigationUrlParameters.SelectedFaq);

            RaisePropertyChanged(nameof(TxtTitle));

            try
            {
                // Titles are looked up for the chosen category in the language currently active in
                // I18NManager, so the list follows the user's language.
                List<FaqTitleAndFilePath> titlesAndFilePaths = _fileManager.GetFaqTitlesAndFilePaths(_faqType, I18NManager.CurrentLanguage);

                // A null result and an empty list both land here, so the user gets the general
                // error message rather than an empty group.
                if (titlesAndFilePaths.IsNullOrEmpty())
                {
                    // The same error code E9401 is used here and in the catch block, so a missing
                    // list and a failed load are reported the same way.
                    HandleError(null, "E9401");
                    IsEmptyList = true;
                    return;
                }

                List<BaseCell> baseCells = new List<BaseCell>();

                foreach (FaqTitleAndFilePath titleAndFilePath in titlesAndFilePaths)
                {
                    // Each cell carries its whole title and path pair as the click parameter, so
                    // the detail page gets the exact entry that was tapped.
                    baseCells.Add(new GroupedListButtonCell()
                    {
                        Title = titleAndFilePath.Title,
                        CommandOnClick = CommandNavigateToFaqDetail,
                        CommandOnClickParameter = titleAndFilePath,
                    });
                }

                // Set last item's ShowSeparator to false
                baseCells.OfType<GroupedListButtonCell>().Last().ShowSeparator = false;

                // Items is replaced and not appended to, so running Initialize again does not
                // duplicate the titles.
                Items.ReplaceWith(CreateCellsGroup(baseCells));
            }
            catch (Exception ex)
            {
                HandleError(null, "E9401");
                IsEmptyList = true;
                // Logging comes after the user-facing error and the empty flag, so the page state
                // is set even if logging throws.
                _logger.LogError(ex);
            }
        }

        /// <summary>
        /// Gets the task that navigates to the faq detail page.
        /// </summary>
        private Task OnNavigateToFaqDetailAsync(FaqTitleAndFilePath? parameter)
        {
            // A tap only navigates when both the title and the file path are present; otherwise it
            // completes without effect.
            if (parameter.HasValue && !string.IsNullOrEmpty(parameter.Value.Title) && !string.IsNullOrEmpty(parameter.Value.FilePath))
            {
                NavigationParameters navParam = new NavigationParameters
                {
                    { NavigationUrlParameters.DocumentTitle, parameter.Value.Title },
                    { NavigationUrlParameters.FilePath, parameter.Value.FilePath },
                };

                // The detail page receives the title and file path as separate parameters under
                // DocumentTitle and FilePath.
                return NavigationService.NavigateAsync(NavigationUrls.SupportFaqDetail, navParam);
            }

            return Task.CompletedTask;
        }
    }
}
