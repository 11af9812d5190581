using Newtonsoft.Json;

namespace Ixdalin.Mobile.Sdk.IotData.Helpers
{
    public static class GenericExtensions {
        /// <summary>
        /// Creates a deep copy of an object by serializing it to a JSON string, and deserializing from that string back
        /// into an object.
        /// 
        /// This can be a handy way to for instance copy live objects into a thread-protected 'Snapshot' storage
        /// without live items getting attached to these threaded 'storage' objects which can cause race conditions
        /// when both objects are being modified.
        /// 
        /// <example>
        /// Example:
        /// <code>
        /// var carCopy = car.DeepCopyJson();
        /// </code>
        /// </example>
        /// </summary>
        /// <typeparam name="T">Generic type to represent the source and returned object.</typeparam>
        /// <param name="source">Source object to be copied into a new object.</param>
        /// <returns>Returns the copied object of type T.</returns>
        public static T DeepCopyJson<T>(this T source) {
            if (source == null) return default(T);

            // Only members Newtonsoft.Json serializes survive the copy, and reference identity
            // between nested objects is not kept.
            string serializedObject = JsonConvert.SerializeObject(source);

            return JsonConvert.DeserializeObject<T>(serializedObject);
        }
    }
}
