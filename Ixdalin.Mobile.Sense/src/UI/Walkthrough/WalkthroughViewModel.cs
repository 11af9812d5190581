/*
 * Drives a five-page walkthrough carousel and its single button. The constructor builds the pages
 * once, from translated titles and subtitles and from image names held in enum Description
 * attributes. Each change of CurrentPosition re-raises ShouldEnableButton. On the first run the
 * button unlocks only on the last page, and once the persisted WalkthroughShown flag is set it is
 * enabled on every page. Pressing it goes back if the flag is already set. Otherwise it sets the
 * flag and navigates absolutely to the onboarding page.
 */
using System.Windows.Input;
using System.Collections.Generic;
using Ixdalin.Mobile.Core.Logic.Managers;
using Prism.Navigation;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sense.Logic.Managers;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using System.ComponentModel;

namespace Ixdalin.Mobile.Sense.UI.Walkthrough
{
    internal class WalkthroughViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the persisted WalkthroughShown flag, which is read for the button's text and
        /// enabled state and written when the first run finishes.
        /// </summary>
        readonly ISettingsManager _settingsManager;
        List<WalkthroughItemCell> _walkthroughItems;
        int _currentPosition;

        public WalkthroughViewModel(IBaseViewModelDependencyContainer dependencyContainer, ISettingsManager settingsManager) : base(dependencyContainer)
        {
            _settingsManager = settingsManager;
            CommandStartStop = new LockedAsyncCommand(OnStartStopAsync);
            // The items are built here so that WalkthroughItems is non-null before
            // ShouldEnableButton reads its Count.
            SetupWalkthroughItems();
        }

        #region Texts
        public string TxtStep1Title => I18NManager.Translate("walkthrough_title_1");
        public string TxtStep1Subtitle => I18NManager.Translate("walkthrough_subtitle_1");
        public string TxtStep2Title => I18NManager.Translate("walkthrough_title_2");
        public string TxtStep2Subtitle => I18NManager.Translate("walkthrough_subtitle_2");
        public string TxtStep3Title => I18NManager.Translate("walkthrough_title_3");
        public string TxtStep3Subtitle => I18NManager.Translate("walkthrough_subtitle_3");
        public string TxtStep4Title => I18NManager.Translate("walkthrough_title_4");
        public string TxtStep4Subtitle => I18NManager.Translate("walkthrough_subtitle_4");
        public string TxtStep5Title => I18NManager.Translate("walkthrough_title_5");
        public string TxtStep5Subtitle => I18NManager.Translate("walkthrough_subtitle_5");

        public string TxtWalkthroughStop => I18NManager.Translate("walkthrough_stop");
        public string TxtWalkthroughStart => I18NManager.Translate("walkthrough_start");
        /// <summary>
        /// Shows the stop text once the flag is set, otherwise the start text.
        /// </summary>
        public string TxtButton => WalkthroughShown ? TxtWalkthroughStop : TxtWalkthroughStart;
        #endregion

        #region Properties
        public List<WalkthroughItemCell> WalkthroughItems
        {
            get { return _walkthroughItems; }
            set { SetProperty(ref _walkthroughItems, value); }
        }

        public int CurrentPosition
        {
            get { return _currentPosition; }
            set
            {
                SetProperty(ref _currentPosition, value);
                // ShouldEnableButton has no backing field, so its change is raised by hand
                // whenever the position moves.
                RaisePropertyChanged(nameof(ShouldEnableButton));
            }
        }
        #endregion

        #region ICommands
        public ICommand CommandStartStop { get; }

        /// <summary>
        /// Reads through to the settings manager on every access, with no cached copy.
        /// </summary>
        public bool WalkthroughShown => _settingsManager.WalkthroughShown;

        /// <summary>
        /// With five items the last index is 4, so on the first run positions 0 to 3 leave the
        /// button disabled and only position 4 enables it.
        /// </summary>
        public bool ShouldEnableButton => WalkthroughShown || CurrentPosition == WalkthroughItems.Count - 1;

        Task OnStartStopAsync()
        {
            if (WalkthroughShown)
            {
                return NavigationService.GoBackAsync();
            }
            else
            {
                // The flag is set before navigating, so later visits take the go-back branch and
                // have the button enabled from the start.
                _settingsManager.WalkthroughShown = true;
                // The leading slash makes this an absolute Prism URI, which replaces the
                // navigation stack with FormsNavigation followed by Onboarding.
                return NavigationService.NavigateAsync("/" + NavigationUrls.FormsNavigation + "/" + NavigationUrls.Onboarding);
            }
        }
        #endregion

        /// <summary>
        /// Each Description attribute names the image for one page, and GetDescription reads it
        /// when the items are built.
        /// </summary>
        enum WalktroughEnum
        {
            [Description("walkthrough_configuration_en")]
            Configuration,
            [Description("walkthrough_clearview_en")]
            ClearView,
            [Description("walkthrough_history_en")]
            History,
            [Description("walkthrough_personaltips_en")]
            PersonalTips,
            [Description("walkthrough_insights_en")]
            Insights
        }

        /// <summary>
        /// Pagenumber matches each item's list index, 0 to 4, and only the last page sets
        /// IsReversedStyle.
        /// </summary>
        void SetupWalkthroughItems()
        {
            WalkthroughItems = new List<WalkthroughItemCell>
            {
                new WalkthroughItemCell
                {
                    Title = TxtStep1Title,
                    Subtitle = TxtStep1Subtitle,
                    Image = WalktroughEnum.Configuration.GetDescription(),
                    Pagenumber = 0
                },
                new WalkthroughItemCell
                {
                    Title = TxtStep2Title,
                    Subtitle = TxtStep2Subtitle,
                    Image = WalktroughEnum.ClearView.GetDescription(),
                    Pagenumber = 1
                },
                new WalkthroughItemCell
                {
                    Title = TxtStep3Title,
                    Subtitle = TxtStep3Subtitle,
                    Image = WalktroughEnum.History.GetDescription(),
                    Pagenumber = 2
                },
                new WalkthroughItemCell
                {
                    Title = TxtStep4Title,
                    Subtitle = TxtStep4Subtitle,
                    Image = WalktroughEnum.PersonalTips.GetDescription(),
                    Pagenumber = 3
                },
                new WalkthroughItemCell
                {
                    Title = TxtStep5Title,
                    Subtitle = TxtStep5Subtitle,
                    Image = WalktroughEnum.Insights.GetDescription(),
                    Pagenumber = 4,
                    IsReversedStyle = true
                }
            };
        }
    }
}
