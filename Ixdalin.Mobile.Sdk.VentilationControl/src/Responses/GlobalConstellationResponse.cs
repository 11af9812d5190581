using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Constellation global response
  /// </summary>
  public class GlobalConstellationResponse
  {
    /// <summary>
    /// Icon id of device
    /// </summary>
    [JsonProperty("icon")]
    public UnitValue Icon { get; set; }

    /// <summary>
    /// Device type
    /// </summary>
    [JsonProperty("device_type")]
    public UnitValue DeviceType { get; set; }

    /// <summary>
    /// Subtype of device
    /// </summary>
    [JsonProperty("subtype")]
    public UnitValue Subtype { get; set; }

    /// <summary>
    /// Name of device
    /// </summary>
    [JsonProperty("device_name")]
    public UnitValue DeviceName { get; set; }

    /// <summary>
    /// Model name of device (ex. HB-4.0 Evo BKW)
    /// </summary>
    [JsonProperty("product_name")]
    public UnitValue ProductName { get; set; }

    /// <summary>
    /// Serial id of device
    /// </summary>
    [JsonProperty("serial")]
    public UnitValue Serial { get; set; }

    /// <summary>
    /// Product number of device
    /// </summary>
    [JsonProperty("pcb_serial", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValue PcbSerial { get; set; }

    /// <summary>
    /// G number
    /// </summary>
    [JsonProperty("pcb_g_number", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValue PcbGNumber { get; set; }

    /// <summary>
    /// PCB version of the mainboard (CT3, LIGHT)
    /// </summary>
    [JsonProperty("pcb_version", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValue PcbVersion { get; set; }


    /// <summary>
    /// End date of official Ixdalin warranty
    /// </summary>
    [JsonProperty("warranty")]
    public UnitValue Warranty { get; set; }

    /// <summary>
    /// Sales reference name
    /// </summary>
    [JsonProperty("sales_reference", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValue SalesReference { get; set; }

    /// <summary>
    /// Firmware version of device
    /// </summary>
    [JsonProperty("firmware_version")]
    public UnitValue FirmwareVersion { get; set; }

    /// <summary>
    /// Street name where the device was installed
    /// </summary>
    [JsonProperty("street")]
    public UnitValue Street { get; set; }

    /// <summary>
    /// Postal code where device was installed
    /// </summary>
    [JsonProperty("postal_code")]
    public UnitValue PostalCode { get; set; }

    /// <summary>
    /// City where device was installed
    /// </summary>
    [JsonProperty("city")]
    public UnitValue City { get; set; }

    /// <summary>
    /// Country where device was installed
    /// </summary>
    [JsonProperty("country")]
    public UnitValue Country { get; set; }

    /// <summary>
    /// Legislation country of device
    /// </summary>
    [JsonProperty("legislation_country")]
    public UnitValue LegislationCountry { get; set; }

    /// <summary>
    /// Type of building where device was installed
    /// </summary>
    [JsonProperty("building_type", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValue BuildingType { get; set; }

    /// <summary>
    /// Room type where device was installed
    /// </summary>
    [JsonProperty("room_type", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValue RoomType { get; set; }

    /// <summary>
    /// Room size in m3 where the device was installed
    /// </summary>
    [JsonProperty("room_size", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValueInt RoomSize { get; set; }

    /// <summary>
    /// Occupation whether room is occupied or not
    /// </summary>
    [JsonProperty("occupation", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValueInt Occupation { get; set; }

    /// <summary>
    /// Network connectivity
    /// </summary>
    [JsonProperty("ventilation_possible", NullValueHandling = NullValueHandling.Ignore)]
    public UnitValue VentilationPossible { get; set; }
  }
}
