/*
 * Describes one screen movement log entry as received from the server. Its action type and
 * execution state arrive as enum name strings, and the optional component id and execution time
 * tolerate missing or null values.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Responses;

public class ScreenMovementLogResponse
{
    [JsonProperty("datetime")]
    public DateTime DateTime { get; set; }

    /// <summary>
    /// StringEnumConverter reads the enum from its name rather than its number; a name with no
    /// matching member fails deserialization.
    /// </summary>
    [JsonProperty("type"), JsonConverter(typeof(StringEnumConverter))]
    public ScreenLogActionResponseType Type { get; set; }

    [JsonProperty("device_type")]
    public string? DeviceType { get; set; }

    [JsonProperty("serial")]
    public string? Serial { get; set; }

    /// <summary>
    /// Null handling is set to Ignore, so a JSON null is skipped and the non-nullable Guid stays
    /// Guid.Empty. A missing key gives the same result.
    /// </summary>
    [JsonProperty("component_id", NullValueHandling = NullValueHandling.Ignore)]
    public Guid ComponentId { get; set; }

    [JsonProperty("execution_state"), JsonConverter(typeof(StringEnumConverter))]
    public ScreenLogStateType ExecutionState { get; set; }

    /// <summary>
    /// Stays null when the key is absent or null; on serialization a null value is left out of the
    /// JSON.
    /// </summary>
    [JsonProperty("executed_datetime", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? ExecutedDatetime { get; set; }
    
    [JsonProperty("ai_message")]
    public string? AiMessage { get; set; }

    [JsonProperty("language")]
    public string? Language { get; set; }
}
