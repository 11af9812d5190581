/*
 * Defines a MediatR request, answered with a non-generic Result, that carries a device
 * configuration: name, LED interval and intensity, sensor selection and CO2 thresholds, each held
 * as a string or bool, plus a boolean change flag per group and the device's IP address and id.
 */
using MediatR;
using Ixdalin.Link.Utilities.Extensions.Result;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Commands.SaveDeviceConfiguration;

public class SaveDeviceConfigurationCommand : IRequest<Result>
{
	public string? IpAddress { get; set; }
	public string? Name { get; set; }
	public bool NameChange { get; set; }
	public bool LedIntervalChange { get; set; }
	public bool SensorsChange { get; set; }
	public bool CO2ThresholdsChange { get; set; }
	public string LedIntervalType { get; set; }
	public string LedIntervalEvery { get; set; }
	public string SensorType { get; set; }
	public bool Temperature { get; set; }
	public bool H2o { get; set; }
	public bool Voc { get; set; }
	public bool Co2 { get; set; }
	public bool Lux { get; set; }
	public bool Noise { get; set; }
	public string CO2ThresholdsStart { get; set; }
	public string CO2ThresholdsEnd { get; set; }
	public bool LedIntensityChange { get; set; }
	public string LedIntensity { get; set; }
	public Guid? DeviceId { get; set; }
}
