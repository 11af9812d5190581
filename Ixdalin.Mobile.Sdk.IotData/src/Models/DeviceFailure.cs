/*
 * Device failure identifier pair of device id and serial; the Obsolete attribute makes any use of
 * the class raise a compiler warning.
 */
using Newtonsoft.Json;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    [Obsolete("Possibly no longer needed")]
    public class DeviceFailure
    {
        [JsonProperty("id")]
        public Guid DeviceId { get; set; }
        
        [JsonProperty("serial")]
        public string SerialNumber { get; set; }


        public DeviceFailure() 
        { 
        }
    }
}
