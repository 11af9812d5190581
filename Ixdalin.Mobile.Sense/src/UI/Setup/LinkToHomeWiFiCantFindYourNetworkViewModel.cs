/*
 * Fills a setup help screen that explains why a home Wi-Fi network might not be found and what to
 * try. Initialize reads the selected device type from the navigation parameters and replaces Items
 * with eight styled label cells in display order. These are a description, a possible-errors
 * subheader with two bullet points, and a possible-solutions subheader with three bullet points.
 * The middle solution bullet depends on the device type: GetSolutionTextForDeviceType picks one of
 * three translated texts and throws NotSupportedException for any other type. All other texts come
 * from the translated properties, and the two subheaders are upper-cased.
 */
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using System;
using System.ComponentModel;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    internal class LinkToHomeWiFiCantFindYourNetworkViewModel : SetupBaseViewModel
        , IInitialize
    {
        #region Fields

        /// <summary>
        /// Created up front so Initialize can call ReplaceWith on Items without first assigning a
        /// collection.
        /// </summary>
        public CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();

        #endregion

        #region Constructor

        public LinkToHomeWiFiCantFindYourNetworkViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer)
            : base(dependencyContainer, true)
        {
        }

        #endregion

        #region Properties
        public string TxtTitle => I18NManager.Translate("link_to_home_wifi_cant_find_your_network");
        public string TxtDescription => I18NManager.Translate("cant_find_your_network_description");
        /// <summary>
        /// The parameterless ToUpper uses the current culture's casing rules; TxtPossibleSolutions
        /// below is upper-cased the same way.
        /// </summary>
        public string TxtPossibleErrors => I18NManager.Translate("cant_find_your_network_possible_errors").ToUpper();
        public string TxtPossibleErrorsDescription1 => I18NManager.Translate("cant_find_your_network_possible_errors_description1");
        public string TxtPossibleErrorsDescription2 => I18NManager.Translate("cant_find_your_network_possible_errors_description2");
        public string TxtPossibleSolutions => I18NManager.Translate("cant_find_your_network_possible_sollutions").ToUpper();
        public string TxtPossibleSolutionsDescription1 => I18NManager.Translate("cant_find_your_network_possible_sollutions_description1");
        /// <summary>
        /// The Sense, Waves and HealthboxGo texts are alternatives; only the one chosen by
        /// GetSolutionTextForDeviceType is shown.
        /// </summary>
        public string TxtPossibleSolutionsDescriptionSense => I18NManager.Translate("cant_find_your_network_possible_sollutions_description2_sense");
        /// <summary>
        /// Waves uses the key without a device suffix, while Sense and HealthboxGo use suffixed
        /// keys.
        /// </summary>
        public string TxtPossibleSolutionsDescriptionWaves => I18NManager.Translate("cant_find_your_network_possible_sollutions_description2");
        public string TxtPossibleSolutionsDescriptionHealthboxGo => I18NManager.Translate("cant_find_your_network_possible_sollutions_description2_healthbox_go");
        public string TxtPossibleSolutionsDescription3 => I18NManager.Translate("cant_find_your_network_possible_sollutions_description3");
        public CustomIxdalinObservableCollection<BaseCell> Items { get => _items; set => SetProperty(ref _items, value); }
        #endregion

        #region ILifeCyle Members

        #region IInitialize Members

        public void Initialize(INavigationParameters parameters)
        {
            // The device type only affects the seventh cell, through GetSolutionTextForDeviceType.
            var selectedDeviceType = parameters.GetValue<DeviceType>(NavigationUrlParameters.SelectedDeviceType);

            // The whole list, including the call to GetSolutionTextForDeviceType, is built before
            // ReplaceWith runs. If that call throws for an unsupported type, Items keeps its
            // previous contents. The order of the cells below is the order they appear on screen.
            Items.ReplaceWith(new System.Collections.Generic.List<BaseCell>()
            {
                new SetupStyleableLabelCell()
                {
                    // Text is copied from the translated properties when the cell is built, so
                    // later changes to those properties do not reach the cells.
                    Text = TxtDescription,
                    TextStyle = SetupLabelStyleEnum.Description
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtPossibleErrors,
                    TextStyle = SetupLabelStyleEnum.Subheader
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtPossibleErrorsDescription1,
                    TextStyle = SetupLabelStyleEnum.BulletPoint
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtPossibleErrorsDescription2,
                    TextStyle = SetupLabelStyleEnum.BulletPoint
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtPossibleSolutions,
                    TextStyle = SetupLabelStyleEnum.Subheader
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtPossibleSolutionsDescription1,
                    TextStyle = SetupLabelStyleEnum.BulletPoint
                },
                new SetupStyleableLabelCell()
                {
                    Text = GetSolutionTextForDeviceType(selectedDeviceType),
                    TextStyle = SetupLabelStyleEnum.BulletPoint
                },
                new SetupStyleableLabelCell()
                {
                    Text = TxtPossibleSolutionsDescription3,
                    TextStyle = SetupLabelStyleEnum.BulletPoint
                },
            });
        }

        #endregion                

        #endregion

        #region Methods

        /// <summary>
        /// Maps each supported device type to its own second solution bullet, for example
        /// DeviceType.Waves gives TxtPossibleSolutionsDescriptionWaves.
        /// </summary>
        private string GetSolutionTextForDeviceType(DeviceType type)
        {
            switch(type)
            {
                case DeviceType.Sense:
                    return TxtPossibleSolutionsDescriptionSense;
                case DeviceType.Waves:
                    return TxtPossibleSolutionsDescriptionWaves;
                case DeviceType.HealthBoxGo:
                    return TxtPossibleSolutionsDescriptionHealthboxGo;
                default:
                    // Any DeviceType value without a case, including an unset default value, ends
                    // up here and stops Initialize with an exception.
                    throw new NotSupportedException($"{type} is not yet supported)");
            }
        }

        #endregion
    }
}
