/*
 * Public contract for light control: status is read for one light, while on, off, intensity, HSV
 * colour and identify act on a list and return one ControlResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
	public interface ILightService
	{
		Task<LightStatus> GetStatusAsync(Light light);
		Task<ControlResult> SetOnAsync(IList<Light> lights);
		Task<ControlResult> SetOffAsync(IList<Light> lights);
		Task<ControlResult> SetIntensityAsync(IList<Light> lights, int percentage);
		Task<ControlResult> SetHsvAsync(IList<Light> lights, HsvLightData hsvLightData);
		Task<ControlResult> IdentifyAsync(IList<Light> lights);
	}
}
