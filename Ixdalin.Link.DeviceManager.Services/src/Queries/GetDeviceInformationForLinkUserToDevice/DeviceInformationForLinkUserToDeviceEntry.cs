/*
 * Holds the device details used when linking a user to a device and renders its Configuration as a
 * four-line bulleted summary for display.
 */
using Ixdalin.Link.Utilities.Entities;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDeviceInformationForLinkUserToDevice;

public class DeviceInformationForLinkUserToDeviceEntry
{
	public Guid DeviceId { get; set; }
	public string? Description { get; set; }

	public string? IpAddress { get; set; }

	public string? MacAddress { get; set; }

	public string? ProductFamily { get; set; }

	public string? WarrantyNumber { get; set; }
	public string? SerialNumber { get; set; }

	public string DeviceApiKey { get; set; }

	public DeviceConfigurationDto Configuration { get; set; }

	public string? Network { get; set; }

	/// <summary>
	/// The summary is rebuilt on each read. With a null Configuration all four parts stay empty,
	/// yet the returned text still holds the line breaks and indentation.
	/// </summary>
	public string ConfigurationStr
	{
		get
		{
			string sensors = "";
			string co2Thresholds = "";
			string ledIntensity = "";
			string ledInterval = "";
			if (Configuration != null)
			{
				if (Configuration.SensorType == "ComfortIndex")
				{
					sensors = "Comfort index";
				}
				else if (Configuration.SensorType == "OnlyCO2")
				{
					sensors = "CO2 only";
				}
				else if (Configuration.SensorType == "SelectedSensors")
				{
					// Each selected sensor adds its label and a comma, so Temperature and Co2 give
					// "Temperature,CO2,".
					sensors = (Configuration.Temperature ? "Temperature," : "") +
										  (Configuration.H2o ? "H2O," : "") +
										  (Configuration.Voc ? "VOC," : "") +
										  (Configuration.Co2 ? "CO2," : "") +
										  (Configuration.Lux ? "Illumination," : "") +
										  (Configuration.Noise ? "Sound," : "");
				}

				// Trimming the last comma and spacing the rest turns that into "• Sensors:
				// Temperature, CO2". An unmatched SensorType leaves the label with an empty list.
				sensors = $"• Sensors: {sensors.TrimEnd(',').Replace(",", ", ")}";

				if (!string.IsNullOrWhiteSpace(Configuration.CO2ThresholdsStart) && !string.IsNullOrWhiteSpace(Configuration.CO2ThresholdsEnd))
				{
					co2Thresholds = $"• CO2 thresholds: {Configuration.CO2ThresholdsStart} ppm – {Configuration.CO2ThresholdsEnd} ppm";
				}

				if (!string.IsNullOrWhiteSpace(Configuration.LedIntensity))
				{
					ledIntensity = $"• LED intensity: {Configuration.LedIntensity}%";
				}

				if (!string.IsNullOrWhiteSpace(Configuration.LedIntervalType))
				{
					// AlwaysOff and AlwaysOn get fixed text. Any other non-blank type reads
					// LedIntervalEvery, so "15" gives "15 minutes".
					ledInterval = $"• LED interval: {(Configuration.LedIntervalType == "AlwaysOff" ? "Always off" : Configuration.LedIntervalType == "AlwaysOn" ? "Always on" : Configuration.LedIntervalEvery + " minutes")}";
				}
			}
			// The verbatim string keeps the source indentation as leading spaces on lines two to
			// four.
			return $@"{ledInterval}
                                        {ledIntensity}
                                        {sensors}
                                        {co2Thresholds}";
		}

	}
}
