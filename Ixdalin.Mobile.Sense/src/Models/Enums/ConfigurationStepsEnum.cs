namespace Ixdalin.Mobile.Sense.Models.Enums;

/// <summary>
/// The steps of the configuration flow in their order; the step progress bar fills every bar up
/// to the step's number.
/// </summary>
public enum ConfigurationStepsEnum
{
    CountrySelection,
    InstallationDetails,
    Flowrate,
    Calibrating,
    CalibrationStatus,
    LinkToHomeWifi,
    LinkWithHomeWifi,
    InstallDevice,
}
