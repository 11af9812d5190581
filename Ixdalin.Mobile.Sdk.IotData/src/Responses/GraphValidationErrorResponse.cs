/*
 * Maps the JSON "error" key to a nullable string describing validation failure.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Responses;

public class GraphValidationErrorResponse
{
    [Newtonsoft.Json.JsonProperty("error")]
    public string? Error { get; set; }
}
