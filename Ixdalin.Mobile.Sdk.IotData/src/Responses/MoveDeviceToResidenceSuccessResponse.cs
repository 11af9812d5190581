/*
 * Extends the shared success reply with the residence a device belonged to before the move, read
 * from "previousResidence".
 */
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Responses;

public class MoveDeviceToResidenceSuccessResponse : SuccessResponse
{
    [JsonProperty(PropertyName = "previousResidence")]
    public Residence PreviousResidence { get; set; }
}
