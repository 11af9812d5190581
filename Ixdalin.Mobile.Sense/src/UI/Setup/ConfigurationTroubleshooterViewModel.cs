/*
 * Builds the content of a troubleshooting setup screen as a flat list of display cells, picking
 * one of two fixed layouts when the screen is initialized. Initialize reads a boolean navigation
 * parameter and refills the bound Items collection with either a calibration-failure layout or a
 * general layout. Both layouts run from an opening description, through a shared header and
 * alternating problem and solution lines, to a closing description. The calibration-failure layout
 * also puts an image cell after its first two solutions. Each cell's text is fetched through a
 * translation lookup once, when the cell is built, and is not re-read afterwards.
 */
using System.Collections.Generic;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    /// <summary>
    /// Implements Prism's IInitialize, so Initialize receives the navigation parameters during
    /// navigation to this page, and the layout is chosen from them.
    /// </summary>
    internal class ConfigurationTroubleshooterViewModel : SetupBaseViewModel, IInitialize
    {
        /// <summary>
        /// Image resource names for SetupImagesCell, used only in the calibration-failure layout:
        /// the tube image follows the first solution line and the casing image follows the second.
        /// </summary>
        private const string WavesCasingImageSource = "img_waves_casing";
        private const string WavesTubeImageSource = "img_waves_tube";

        /// <summary>
        /// Backing field for Items. Initialize refills this same collection instance through
        /// ReplaceWith rather than assigning a new one, so it keeps one collection object unless
        /// the Items setter is called.
        /// </summary>
        public CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();


        /// <summary>
        /// All dependencies arrive in one container that is handed straight to the base class
        /// together with a fixed true flag; this class adds no construction logic of its own.
        /// </summary>
        public ConfigurationTroubleshooterViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer, true)
        {
        }

        /// <summary>
        /// Each Txt property calls Translate on every read and caches nothing. TxtTitle is not
        /// placed in Items, so it is only reachable through this property.
        /// </summary>
        public string TxtTitle => I18NManager.Translate("configuration_calibration_status_troubleshooter_title");
        /// <summary>
        /// The header text is shared by both layouts and always sits second, straight after the
        /// opening description.
        /// </summary>
        public string TxtPossibleErrorsTitle => I18NManager.Translate("configuration_troubleshooter_possible_errors_title");

        /// <summary>
        /// Strings for the general layout: an opening and a closing description around five
        /// problems, each paired with the solution shown directly below it.
        /// </summary>
        public string TxtDescription1 => I18NManager.Translate("configuration_troubleshooter_description1");
        public string TxtPossibleError1 => I18NManager.Translate("configuration_troubleshooter_possible_error1");
        public string TxtPossibleError1Solution => I18NManager.Translate("configuration_troubleshooter_possible_error1_solution");
        public string TxtPossibleError2 => I18NManager.Translate("configuration_troubleshooter_possible_error2");
        public string TxtPossibleError2Solution => I18NManager.Translate("configuration_troubleshooter_possible_error2_solution");
        public string TxtPossibleError3 => I18NManager.Translate("configuration_troubleshooter_possible_error3");
        public string TxtPossibleError3Solution => I18NManager.Translate("configuration_troubleshooter_possible_error3_solution");
        public string TxtPossibleError4 => I18NManager.Translate("configuration_troubleshooter_possible_error4");
        public string TxtPossibleError4Solution => I18NManager.Translate("configuration_troubleshooter_possible_error4_solution");
        public string TxtPossibleError5 => I18NManager.Translate("configuration_troubleshooter_possible_error5");
        public string TxtPossibleError5Solution => I18NManager.Translate("configuration_troubleshooter_possible_error5_solution");
        public string TxtDescription2 => I18NManager.Translate("configuration_troubleshooter_description2");

        /// <summary>
        /// Strings for the calibration-failure layout: three problem and solution pairs between two
        /// descriptions, with the header taken from TxtPossibleErrorsTitle above.
        /// </summary>
        public string TxtCalibrationFailedDescription1 => I18NManager.Translate("configuration_troubleshooter_calibration_failed_description1");
        public string TxtCalibrationFailedError1 => I18NManager.Translate("configuration_troubleshooter_calibration_failed_error1");
        public string TxtCalibrationFailedError1Solution => I18NManager.Translate("configuration_troubleshooter_calibration_failed_error1_solution");
        public string TxtCalibrationFailedError2 => I18NManager.Translate("configuration_troubleshooter_calibration_failed_error2");
        public string TxtCalibrationFailedError2Solution => I18NManager.Translate("configuration_troubleshooter_calibration_failed_error2_solution");
        public string TxtCalibrationFailedError3 => I18NManager.Translate("configuration_troubleshooter_calibration_failed_error3");
        public string TxtCalibrationFailedError3Solution => I18NManager.Translate("configuration_troubleshooter_calibration_failed_error3_solution");
        public string TxtCalibrationFailedDescription2 => I18NManager.Translate("configuration_troubleshooter_calibration_failed_description2");

        /// <summary>
        /// Collection of cells the screen renders in order. Initialize never uses the setter, so a
        /// view bound here sees the contents change while the collection reference stays the same.
        /// </summary>
        public CustomIxdalinObservableCollection<BaseCell> Items
        {
            get { return this._items; }
            set { this.SetProperty(ref this._items, value); }
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Prism's GetValue returns the type's default when the key is absent, so a navigation
            // without this parameter reads as false and gets the general layout.
            var ErrorDuringCalibration = parameters.GetValue<bool>(NavigationUrlParameters.ErrorDuringCalibration);

            // True selects the calibration-failure layout; false, or a missing parameter, selects
            // the general one. Each branch replaces everything, so no cells from an earlier call
            // are kept.
            if (ErrorDuringCalibration)
            {
                // Builds 11 cells in this order: description, header, then three bullet and
                // triangular-bullet pairs, with an image cell after each of the first two pairs,
                // then the closing description. Changing the order here changes the order on
                // screen.
                Items.ReplaceWith(new List<BaseCell>()
                {
                    new SetupStyleableLabelCell
                    {
                        // The translated string is copied into the cell at this point, so later
                        // changes to what Translate returns do not reach cells that already exist.
                        Text = TxtCalibrationFailedDescription1,
                        TextStyle = SetupLabelStyleEnum.Description

                    },
                    new SetupStyleableLabelCell
                    {
                        Text = TxtPossibleErrorsTitle,
                        TextStyle = SetupLabelStyleEnum.Header

                    },
                    new SetupStyleableLabelCell
                    {
                        Text = TxtCalibrationFailedError1,
                        TextStyle = SetupLabelStyleEnum.BulletPoint

                    },
                    new SetupStyleableLabelCell
                    {
                        Text = TxtCalibrationFailedError1Solution,
                        TextStyle = SetupLabelStyleEnum.TriangularBulletPoint

                    },
                    new SetupImagesCell
                    {
                        Images = new List<string>
                        {
                            WavesTubeImageSource
                        }
                    },
                    new SetupStyleableLabelCell
                    {
                        Text = TxtCalibrationFailedError2,
                        TextStyle = SetupLabelStyleEnum.BulletPoint

                    },
                    new SetupStyleableLabelCell
                    {
                        Text = TxtCalibrationFailedError2Solution,
                        TextStyle = SetupLabelStyleEnum.TriangularBulletPoint

                    },
                    new SetupImagesCell
                    {
                        Images = new List<string>
                        {
                            WavesCasingImageSource
                        }
                    },
                    new SetupStyleableLabelCell
                    {
                        Text = TxtCalibrationFailedError3,
                        TextStyle = SetupLabelStyleEnum.BulletPoint

                    },
                    new SetupStyleableLabelCell
                    {
                        Text = TxtCalibrationFailedError3Solution,
                        TextStyle = SetupLabelStyleEnum.TriangularBulletPoint
                    },
                    new SetupStyleableLabelCell
                    {
                        Text = TxtCalibrationFailedDescription2,
                        TextStyle = SetupLabelStyleEnum.Description
                    },
                });

            }
            else
            {
                // Builds 13 cells with no images: description, header, five pairs each made of a
                // bullet-styled problem followed by its triangular-bullet solution, then the
                // closing description.
                Items.ReplaceWith(new List<BaseCell>()
                {
                     new SetupStyleableLabelCell
                     {
                         // As in the other branch, the opening description is the first cell and
                         // the header is the second.
                         Text = TxtDescription1,
                         TextStyle = SetupLabelStyleEnum.Description
                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleErrorsTitle,
                         TextStyle = SetupLabelStyleEnum.Header
                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError1,
                         TextStyle = SetupLabelStyleEnum.BulletPoint


                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError1Solution,
                         TextStyle = SetupLabelStyleEnum.TriangularBulletPoint
                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError2,
                         TextStyle = SetupLabelStyleEnum.BulletPoint


                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError2Solution,
                         TextStyle = SetupLabelStyleEnum.TriangularBulletPoint
                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError3,
                         TextStyle = SetupLabelStyleEnum.BulletPoint


                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError3Solution,
                         TextStyle = SetupLabelStyleEnum.TriangularBulletPoint
                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError4,
                         TextStyle = SetupLabelStyleEnum.BulletPoint


                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError4Solution,
                         TextStyle = SetupLabelStyleEnum.TriangularBulletPoint
                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError5,
                         TextStyle = SetupLabelStyleEnum.BulletPoint


                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtPossibleError5Solution,
                         TextStyle = SetupLabelStyleEnum.TriangularBulletPoint
                     },
                     new SetupStyleableLabelCell
                     {
                         Text = TxtDescription2,
                         TextStyle = SetupLabelStyleEnum.Description
                     },
                });
            }
        }
    }
}
