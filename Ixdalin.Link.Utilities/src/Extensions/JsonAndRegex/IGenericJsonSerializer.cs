/*
 * Serializer abstraction. DeserializeAnonymous takes an example object so callers can read JSON
 * into an anonymous type, as CreateApiException does.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Ixdalin.Link.Utilities.Extensions.JsonAndRegex;

public interface IGenericJsonSerializer
{
    string Serialize<T>(T toSerialize);
    T Deserialize<T>(string toDeserialize);
    object Deserialize(string json, Type type);
    T DeserializeAnonymous<T>(string json, T definition);
}
