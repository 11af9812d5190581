/*
 * Prism event whose payload is a CalibrationState value from the ventilation-control SDK.
 */
using Prism.Events;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Events;

public class WavesCalibrationUpdate: PubSubEvent<CalibrationState>
{
}
