/*
 * Public contract for roof control. Status and rain-sensor status are read for a single roof,
 * while each command acts on a list of roofs and returns one ControlResult. Open, close, calibrate
 * and rotate also take a RoofStatus. Sliding takes an integer percentage and rotating takes a
 * double.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	public interface IRoofService
	{
		Task<RoofStatus> GetStatusAsync(Roof roof);
		Task<ControlResult> OpenRoofsAsync(IList<Roof> roofs, RoofStatus status);
		Task<ControlResult> CloseRoofsAsync(IList<Roof> roofs, RoofStatus status);
		Task<ControlResult> CalibrateRoofsAsync(IList<Roof> roofs, RoofStatus status);
		Task<ControlResult> SlideRoofsAsync(IList<Roof> roofs, int openPercentage);
		Task<ControlResult> RotateRoofsAsync(IList<Roof> roofs, RoofStatus status, double percentage);
		Task<ControlResult> StopRoofsAsync(IList<Roof> roofs);
		Task<ControlResult> LockRoofsAsync(IList<Roof> roofs, bool lockStatus);
		Task<ControlResult> ToggleRainSensorAsync(IList<Roof> roofs, bool sensorStatus);
		Task<RainSensorStatus> GetRainSensorStatusAsync(Roof roof);
		Task<ControlResult> IdentifyAsync(IList<Roof> roofs);
		Task<ControlResult> ClearErrorsAsync(IList<Roof> roofs);
    }
}
