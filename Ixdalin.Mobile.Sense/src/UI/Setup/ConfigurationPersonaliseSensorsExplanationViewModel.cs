/*
 * Builds the content of a setup screen that explains each sensor reading, as an ordered list of
 * cells bound through Items. Prism calls Initialize when the page is navigated to. Initialize
 * reads the cached setup sensor info from the injected manager once, then refills Items in a
 * single call. The list pairs translated header and description labels with per-sensor step cells
 * taken from that cached info. Items is the only state the view shares with this class, and it
 * holds nothing until Initialize has run.
 */
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// IInitialize is the Prism hook that runs Initialize with the navigation parameters, so the list
/// is filled during navigation rather than in the constructor.
/// </summary>
internal class ConfigurationPersonaliseSensorsExplanationViewModel : BaseSetupConfigurationViewModel, IInitialize
{
    /// <summary>
    /// Supplies the cached sensor info, mapped by SensorType, that gives each step cell its steps
    /// and unit.
    /// </summary>
    private readonly ISetupSensorInfoManager _setupSensorInfoManager;

    /// <summary>
    /// Starts as an empty collection, so a view bound before Initialize runs sees an empty list
    /// rather than null.
    /// </summary>
    public CustomIxdalinObservableCollection<BaseCell> _items = [];

    /// <summary>
    /// The dependency container and the true flag go unchanged to the setup base class, which
    /// handles them; this class keeps only the sensor info manager.
    /// </summary>
    public ConfigurationPersonaliseSensorsExplanationViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
                                                               ISetupSensorInfoManager setupSensorInfoManager) : base(dependencyContainer, true)
    {
        _setupSensorInfoManager = setupSensorInfoManager;
    }

    #region Properties

    /// <summary>
    /// Each text property is expression-bodied, so every read calls Translate again with its fixed
    /// key instead of storing a value. Each key follows the pattern
    /// configuration_personalise_sensors_explanation_ plus a section name plus _title or
    /// _description.
    /// </summary>
    public string TxtTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_title");

    public string TxtPrefferedSensorTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_preferred_sensor_title"); 

    public string TxtPrefferedSensorDescription => I18NManager.Translate("configuration_personalise_sensors_explanation_preferred_sensor_description"); 

    public string TxtComfortIndexTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_comfort_index_title");

    public string TxtComfortIndexDescription => I18NManager.Translate("configuration_personalise_sensors_explanation_comfort_index_description");

    public string TxtTemperatureTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_temperature_title");

    public string TxtTemperatureDescription => I18NManager.Translate("configuration_personalise_sensors_explanation_temperature_description");

    public string TxtH2oTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_h2o_title");

    public string TxtH2oDescription => I18NManager.Translate("configuration_personalise_sensors_explanation_h2o_description");

    public string TxtVocTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_voc_title");

    public string TxtVocDescription => I18NManager.Translate("configuration_personalise_sensors_explanation_voc_description");

    public string TxtCo2Title => I18NManager.Translate("configuration_personalise_sensors_explanation_co2_title");

    public string TxtCo2Description => I18NManager.Translate("configuration_personalise_sensors_explanation_co2_description");

    public string TxtIlluminationTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_illumination_title");

    public string TxtIlluminationDescription => I18NManager.Translate("configuration_personalise_sensors_explanation_illumination_description");

    public string TxtSoundTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_sound_title");

    public string TxtSoundDescription => I18NManager.Translate("configuration_personalise_sensors_explanation_sound_description");

    /// <summary>
    /// The particle pollution pair is the last section in Items, and Initialize uses only these two
    /// texts for it.
    /// </summary>
    public string TxtParticlePollutionTitle => I18NManager.Translate("configuration_personalise_sensors_explanation_particle_pollution_title");

    public string TxtParticlePollutionDescription => I18NManager.Translate("configuration_personalise_sensors_explanation_particle_pollution_description");

    /// <summary>
    /// Initialize fills this collection in place through ReplaceWith, so the setter runs only when
    /// code assigns a whole new collection.
    /// </summary>
    public CustomIxdalinObservableCollection<BaseCell> Items { 
        get => _items; 
        // SetProperty from the base class is what lets a binding learn that the collection
        // instance itself has changed.
        set => SetProperty(ref _items, value); 
    }

    #endregion Properties

    /// <summary>
    /// The parameters are not read, so the content depends only on the translations and the cached
    /// sensor info at the moment of the call.
    /// </summary>
    public override void Initialize(INavigationParameters parameters)
    {
        // Fetched once and indexed twice per sensor, for SensorInfoSteps and Unit, so every lookup
        // in this call reads the same snapshot. The seven keys are ComfortIndex, Temperature, H2o,
        // Voc, Co2, Lux and Noise. Each key must have an entry for its step cell to be built.
        var setupInfos = _setupSensorInfoManager.GetCachedSetupSensorInfo();

        // The collection expression is evaluated in full, including every translation and every
        // cache lookup, before ReplaceWith is called. A failing lookup therefore stops the call
        // before ReplaceWith runs. The list holds 23 cells, and their order here is the order they
        // appear on screen.
        Items.ReplaceWith([
            new SetupStyleableLabelCell
            {
                // The list opens with the preferred sensor header and its justified description,
                // with no icon and no step cell. Each sensor after that follows one pattern: a
                // header with a HeaderIcon, a JustifiedDescription label, then a
                // SetupSensorInfoStepsCell. That cell gets a new target-typed SensorInfo holding
                // the steps and unit for that sensor. The Illumination texts read the Lux entry
                // and the Sound texts read the Noise entry. Particle pollution closes the list
                // with only its header and description, so it has no step cell. To add a sensor,
                // repeat the three-cell pattern and make sure its SensorType is in the cached
                // info.
                Text = TxtPrefferedSensorTitle,
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtPrefferedSensorDescription,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            },
            new SetupStyleableLabelCell
            {
                Text = TxtComfortIndexTitle,
                HeaderIcon = "\uE935",
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtComfortIndexDescription,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            },
            new SetupSensorInfoStepsCell
            {
                SensorInfo = new ()
                {
                    SensorInfoSteps = setupInfos[SensorType.ComfortIndex].SensorInfoSteps,
                    Unit = setupInfos[SensorType.ComfortIndex].Unit
                }
            },
            new SetupStyleableLabelCell
            {
                Text = TxtTemperatureTitle,
                HeaderIcon = "\uE965",
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtTemperatureDescription,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            },
            new SetupSensorInfoStepsCell
            {
                SensorInfo = new ()
                {
                    SensorInfoSteps = setupInfos[SensorType.Temperature].SensorInfoSteps,
                    Unit = setupInfos[SensorType.Temperature].Unit
                }
            },
            new SetupStyleableLabelCell
            {
                Text = TxtH2oTitle,
                HeaderIcon = "\uE957",
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtH2oDescription,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            },
            new SetupSensorInfoStepsCell
            {
                SensorInfo = new ()
                {
                    SensorInfoSteps = setupInfos[SensorType.H2o].SensorInfoSteps,
                    Unit = setupInfos[SensorType.H2o].Unit
                }
            },
            new SetupStyleableLabelCell
            {
                Text = TxtVocTitle,
                HeaderIcon = "\uE917",
                TextStyle = SetupLabelStyleEnum.Header
            },
            new SetupStyleableLabelCell
            {
                Text = TxtVocDescription,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            },
            new SetupSensorInfoStepsCell
            {
                SensorInfo = new ()
                {
                    SensorInfoSteps = setupInfos[SensorType.Voc].SensorInfoSteps,
                    Unit = setupInfos[SensorType.Voc].Unit
                }
            },
            new SetupStyleableLabelCell
            {
                Text = TxtCo2Title,
                HeaderIcon = "\uE959",
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtCo2Description,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            },
            new SetupSensorInfoStepsCell
            {
                SensorInfo = new ()
                {
                    SensorInfoSteps = setupInfos[SensorType.Co2].SensorInfoSteps,
                    Unit = setupInfos[SensorType.Co2].Unit
                }
            },
            new SetupStyleableLabelCell
            {
                Text = TxtIlluminationTitle,
                HeaderIcon = "\uE944",
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtIlluminationDescription,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            },
            new SetupSensorInfoStepsCell
            {
                SensorInfo = new ()
                {
                    SensorInfoSteps = setupInfos[SensorType.Lux].SensorInfoSteps,
                    Unit = setupInfos[SensorType.Lux].Unit
                }
            },
            new SetupStyleableLabelCell
            {
                Text = TxtSoundTitle,
                HeaderIcon = "\uE92A",
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtSoundDescription,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            },
            new SetupSensorInfoStepsCell
            {
                SensorInfo = new ()
                {
                    SensorInfoSteps = setupInfos[SensorType.Noise].SensorInfoSteps,
                    Unit = setupInfos[SensorType.Noise].Unit
                }
            },
            new SetupStyleableLabelCell
            {
                Text = TxtParticlePollutionTitle,
                HeaderIcon = "\uE920",
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtParticlePollutionDescription,
                TextStyle = SetupLabelStyleEnum.JustifiedDescription
            }
        ]);
    }
}
