using System;
using System.Linq;
using System.Windows.Input;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

/// <summary>
/// Represents the view model for the “Sensor information” popup page.
/// </summary>
public class SensorInformationPopupViewModel : BaseViewModel
{
    /// <summary>
    /// The popup page manager.
    /// </summary>
    private readonly IPopupPageManager _popupPageManager;

    /// <summary>
    /// The sensor type.
    /// </summary>
    private SensorType _sensorType;
    
    /// <summary>
    /// The title of the sensor information.
    /// </summary>
    private string _title;

    /// <summary>
    /// The description of the sensor info.
    /// </summary>
    private string _description;
    
    /// <summary>
    /// The sensor info.
    /// </summary>
    private SensorInfo _sensorInfo;
    
    /// <summary>
    /// Whether or not to show the sensor info steps.
    /// </summary>
    private bool _showSensorInfoSteps;
    
    /// <summary>
    /// The action to perform when the popup page closes.
    /// </summary>
    private Action _onCloseAction;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="SensorInformationPopupViewModel"/> class.
    /// </summary>
    /// <param name="dependencyContainer">
    /// The container that holds info pertaining to the base view model dependencies.
    /// </param>
    public SensorInformationPopupViewModel(IBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer)
    {
        // The popup manager is taken from the container once, here, and is used only to hide the
        // page on close.
        _popupPageManager = dependencyContainer.PopupPageManager;
        
        // OnClose is the only work behind the close button, so the callback and the hiding of the
        // page always happen together.
        CommandClose = new LockedCommand(OnClose);
    }
    
    /// <summary>
    /// Temperature sensor info title.
    /// </summary>
    public string TxtTemperatureTitle => I18NManager.Translate("dashboard_sensor_info_popup_temperature_title");

    /// <summary>
    /// Temperature sensor info description.
    /// </summary>
    public string TxtTemperatureDescription => I18NManager.Translate("dashboard_sensor_info_popup_temperature_description");
    
    /// <summary>
    /// H2O sensor info title.
    /// </summary>
    public string TxtH2oTitle => I18NManager.Translate("dashboard_sensor_info_popup_h2o_title");

    /// <summary>
    /// H2O sensor info description.
    /// </summary>
    public string TxtH2oDescription => I18NManager.Translate("dashboard_sensor_info_popup_h2o_description");
    
    /// <summary>
    /// VOC sensor info title.
    /// </summary>
    public string TxtVocTitle => I18NManager.Translate("dashboard_sensor_info_popup_voc_title");

    /// <summary>
    /// VOC sensor info description.
    /// </summary>
    public string TxtVocDescription => I18NManager.Translate("dashboard_sensor_info_popup_voc_description");
    
    /// <summary>
    /// CO2 sensor info title.
    /// </summary>
    public string TxtCo2Title => I18NManager.Translate("dashboard_sensor_info_popup_co2_title");

    /// <summary>
    /// CO2 sensor info description.
    /// </summary>
    public string TxtCo2Description => I18NManager.Translate("dashboard_sensor_info_popup_co2_description");

    /// <summary>
    /// Airflow sensor info title.
    /// </summary>
    public string TxtAirflowTitle => I18NManager.Translate("dashboard_sensor_info_popup_airflow_title");

    /// <summary>
    /// Airflow info description.
    /// </summary>
    public string TxtAirflowDescription => I18NManager.Translate("dashboard_sensor_info_popup_airflow_description");

    /// <summary>
    /// Comfort index info title.
    /// </summary>
    public string TxtComfortIndexTitle => I18NManager.Translate("dashboard_sensor_info_popup_comfort_index_title");

    /// <summary>
    /// Comfort index info description.
    /// </summary>
    public string TxtComfortIndexDescription => I18NManager.Translate("dashboard_sensor_info_popup_comfort_index_description");

    /// <summary>
    /// Air quality index info title.
    /// </summary>
    public string TxtAirQualityIndexTitle => I18NManager.Translate("dashboard_sensor_info_popup_air_quality_index_title");

    /// <summary>
    /// Air quality index info description.
    /// </summary>
    public string TxtAirQualityIndexDescription => I18NManager.Translate("dashboard_sensor_info_popup_air_quality_index_description");
    
    /// <summary>
    /// Illumination info title.
    /// </summary>
    public string TxtIlluminationTitle => I18NManager.Translate("dashboard_sensor_info_popup_illumination_title");

    /// <summary>
    /// Illumination info description.
    /// </summary>
    public string TxtIlluminationDescription => I18NManager.Translate("dashboard_sensor_info_popup_illumination_description");
    
    /// <summary>
    /// Sound info title.
    /// </summary>
    public string TxtSoundTitle => I18NManager.Translate("dashboard_sensor_info_popup_noise_title");

    /// <summary>
    /// Sound info description.
    /// </summary>
    public string TxtSoundDescription => I18NManager.Translate("dashboard_sensor_info_popup_noise_description");

    /// <summary>
    /// Particle pollution info title.
    /// </summary>
    public string TxtParticlePollutionTitle => I18NManager.Translate("dashboard_sensor_info_popup_particle_pollution_title");

    /// <summary>
    /// Particle pollution info description.
    /// </summary>
    public string TxtParticlePollutionDescription => I18NManager.Translate("dashboard_sensor_info_popup_perticle_pollution_description");
    
    /// <summary>
    /// General text "OK"
    /// </summary>
    public string TxtOk => I18NManager.Translate("general_ok").ToUpper();
    
    /// <summary>
    /// The close command.
    /// </summary>
    public ICommand CommandClose { get; }
    
    /// <summary>
    /// Gets or sets the sensor type.
    /// This will determine what title+description gets flipped.
    /// </summary>
    public SensorType SensorType
    {
        get => _sensorType;
        set
        {
            SetProperty(ref _sensorType, value);
            
            // Title and Description are recomputed on every assignment, even when the value is
            // unchanged. They are snapshots: the translations in use at that moment are copied in,
            // and a later language change does not reach them until SensorType is set again.
            SetSensorInfoTitleAndDescription();
        }
    }

    /// <summary>
    /// Gets or sets the text title.
    /// </summary>
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    /// <summary>
    /// Gets or sets the description text.
    /// </summary>
    public string Description
    {
        get => _description;
        set => SetProperty(ref _description, value);
    }
    
    /// <summary>
    /// Gets or sets the sensor info.
    /// </summary>
    public SensorInfo SensorInfo
    {
        get => _sensorInfo;
        set
        {
            SetProperty(ref _sensorInfo, value);

            // This is derived from SensorInfo, so a value assigned to ShowSensorInfoSteps directly
            // is overwritten on the next SensorInfo assignment. A null SensorInfo, or null or
            // empty steps, gives false.
            ShowSensorInfoSteps = SensorInfo?.SensorInfoSteps?.Any() ?? false;
        }
    }
    
    /// <summary>
    /// Gets or sets whether or not to show the sensor info steps.
    /// </summary>
    public bool ShowSensorInfoSteps
    {
        get => _showSensorInfoSteps;
        set => SetProperty(ref _showSensorInfoSteps, value);
    }
    
    /// <summary>
    /// Gets or sets the action to perform when popup page closes.
    /// </summary>
    public Action OnCloseAction
    {
        get => _onCloseAction;
        set => SetProperty(ref _onCloseAction, value);
    }
    
    /// <summary>
    /// Sets the sensor info title and description based on the given sensor type.
    /// </summary>
    private void SetSensorInfoTitleAndDescription()
    {
        // Each Txt property calls the translator on every read, so each case does one lookup for
        // the title and one for the description.
        switch (SensorType)
        {
            case SensorType.Temperature:
                Title = TxtTemperatureTitle;
                Description = TxtTemperatureDescription;
                break;
            case SensorType.H2o:
                Title = TxtH2oTitle;
                Description = TxtH2oDescription;
                break;
            case SensorType.Voc:
                Title = TxtVocTitle;
                Description = TxtVocDescription;
                break;
            case SensorType.Co2:
                Title = TxtCo2Title;
                Description = TxtCo2Description;
                break;
            case SensorType.Airflow:
                Title = TxtAirflowTitle;
                Description = TxtAirflowDescription;
                break;
            case SensorType.ComfortIndex:
                Title = TxtComfortIndexTitle;
                Description = TxtComfortIndexDescription;
                break;
            case SensorType.ZoneAqi:
                Title = TxtAirQualityIndexTitle;
                Description = TxtAirQualityIndexDescription;
                break;
            case SensorType.Lux:
                Title = TxtIlluminationTitle;
                Description = TxtIlluminationDescription;
                break;
            case SensorType.Noise:
                Title = TxtSoundTitle;
                Description = TxtSoundDescription;
                break;
            // All four particle sizes share one title and description, so switching between them
            // changes no text.
            case SensorType.DustMass10: 
            case SensorType.DustMass1_0:
            case SensorType.DustMass2_5: 
            case SensorType.DustMass4_0:
                Title = TxtParticlePollutionTitle;
                Description = TxtParticlePollutionDescription;
                break;
            // Unknown and any value not listed leave Title and Description untouched, so they
            // keep whatever text a previous sensor type put there.
            case SensorType.Unknown:
            default:
                break;
        }
    }

    /// <summary>
    /// Invoked when the popup closes.
    /// </summary>
    private void OnClose()
    {
        // Model.
        OnCloseAction?.Invoke();
        
        // Popup page manager.
        _popupPageManager.HidePage();
    }
}
