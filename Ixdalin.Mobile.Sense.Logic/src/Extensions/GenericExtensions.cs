/*
 * Copies an object by serializing it to JSON with Newtonsoft.Json and deserializing the text into
 * a new instance; only members the serializer writes survive, and null returns default.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class GenericExtensions
    {
        public static T DeepCopyJson<T>(this T source)
        {
            if (source == null)
            {
                return default(T);
            }

            var serializedObject = JsonConvert.SerializeObject(source);

            return JsonConvert.DeserializeObject<T>(serializedObject);
        }
    }

}
