namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;

/// <summary>
/// All display-related settings of a device behind one object: dark mode, preferred sensors and
/// LED feedback.
/// </summary>
public interface IVisualisationManager : ISenseDarkModeManager, ISensePreferredSensorManager, ISenseDisplayFeedbackManager
{
}
