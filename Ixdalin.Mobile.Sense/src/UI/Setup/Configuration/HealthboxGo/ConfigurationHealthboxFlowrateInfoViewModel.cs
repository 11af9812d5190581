/*
 * Builds a fixed information page about adjusting flow rate, shown as a list of cells. Initialize
 * turns translated texts and two image names into an ordered list of styled label cells and image
 * cells, puts them into Items, and then runs the base initialization. The close command leaves the
 * page through a modal, animated back navigation. Items is the only state the page holds; it is
 * bound to the list and filled once on initialize.
 */
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;
using System.Collections.Generic;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.UI.Setup.Configuration.HealthboxGo
{
    internal class ConfigurationHealthboxFlowrateInfoViewModel : BaseSetupConfigurationViewModel, IInitialize
    {

        #region Fields

        /// <summary>
        /// Backing store for Items; it starts as an empty collection, so a binding made before
        /// Initialize runs sees an empty list rather than null.
        /// </summary>
        public CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();

        #endregion

        #region Constructors

        public ConfigurationHealthboxFlowrateInfoViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer)
        {
            CommandClose = new LockedCommand(OnClose);
        }

        #endregion

        #region Commands

        public ICommand CommandClose { get; }

        #endregion

        #region Properties

        public string TxtTitle => I18NManager.Translate("configuration_healthbox_go_flowrate_info_title");
        public string TxtRegulationsDescription => I18NManager.Translate("configuration_healthbox_go_flowrate_info_regulations_description");
        public string TxtAdjustment => I18NManager.Translate("configuration_healthbox_go_flowrate_info_adjustments_description");
        public string TxtAdjustmentBullet1 => I18NManager.Translate("configuration_healthbox_go_flowrate_info_adjustments_bullet1");
        public string TxtAdjustmentBullet2 => I18NManager.Translate("configuration_healthbox_go_flowrate_info_adjustments_bullet2");
        public string TxtAdjustmentBullet2Description => I18NManager.Translate("configuration_healthbox_go_flowrate_info_adjustments_bullet2_description");
        public string TxtFlowrateManual => I18NManager.Translate("configuration_healthbox_go_flowrate_info_manual_description");

        /// <summary>
        /// Plain image names with no placeholders, so the interpolated strings are constants; each
        /// is placed alone in the Images list of its own SetupImagesCell.
        /// </summary>
        public string IconSliderSource => $"slider_healthbox_go";
        public string IconValveSource => $"valve_manual_healthbox_go";

        public CustomIxdalinObservableCollection<BaseCell> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #endregion

        public override void Initialize(INavigationParameters parameters)
        {
            // The list order is the on-screen order: regulations text, adjustment intro, bullet 1
            // followed by the slider image, bullet 2 followed by the valve image and its
            // description, then the manual flow rate text. Bullet numbers are set by hand, so
            // moving a bullet cell means renumbering it.
            List<BaseCell> items = new List<BaseCell>
            {
                new SetupStyleableLabelCell()
                {
                    Text = TxtRegulationsDescription,
                    TextStyle = SetupLabelStyleEnum.JustifiedDescription,
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtAdjustment,
                    TextStyle = SetupLabelStyleEnum.JustifiedDescription,
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtAdjustmentBullet1,
                    TextStyle = SetupLabelStyleEnum.BulletPointNumberedPoint,
                    BulletPointNumberedPointNumber = 1,
                },
                new SetupImagesCell
                {
                    Images = new List<string>
                    {
                        IconSliderSource,
                    },
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtAdjustmentBullet2,
                    TextStyle = SetupLabelStyleEnum.BulletPointNumberedPoint,
                    BulletPointNumberedPointNumber = 2,
                },
                new SetupImagesCell
                {
                    Images = new List<string>
                    {
                        IconValveSource,
                    },
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtAdjustmentBullet2Description,
                    TextStyle = SetupLabelStyleEnum.BulletPointNumberedDescription,
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtFlowrateManual,
                    TextStyle = SetupLabelStyleEnum.JustifiedDescription,
                },
            };
            
            // Fills the existing collection instead of assigning a new one to Items, so the object
            // already bound by the view stays the same.
            Items.ReplaceWith(items);

            // Base initialization runs only after the cells are in place.
            base.Initialize(parameters);
        }
        
        private void OnClose()
        {
            // UseModalNavigation tells Prism to pop this page as a modal one, and Animated asks
            // for the transition to be animated.
            NavigationParameters parameters = new NavigationParameters
            {
                { KnownNavigationParameters.UseModalNavigation, true },
                { KnownNavigationParameters.Animated, true },
            };

            // The returned task is not awaited, so OnClose returns before the navigation finishes.
            NavigationService.GoBackAsync(parameters);
        }
    }
}
