/*
 * Public contract for heater control: status is read for one heater, while on, off, intensity and
 * identify act on a list and return one ControlResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	public interface IHeaterService
	{
		Task<HeaterStatus> GetStatusAsync(Heater heater);
		Task<ControlResult> SetOnAsync(IList<Heater> heaters);
		Task<ControlResult> SetOffAsync(IList<Heater> heaters);
		Task<ControlResult> SetIntensityAsync(IList<Heater> heaters, int percentage);
		Task<ControlResult> IdentifyAsync(IList<Heater> heaters);
	}
}
