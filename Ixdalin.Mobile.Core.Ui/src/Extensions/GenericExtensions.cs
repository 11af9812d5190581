/*
 * Deep-copies an object by serialising it to JSON with Newtonsoft and reading it back; null input
 * gives default.
 */
using Newtonsoft.Json;

namespace Ixdalin.Mobile.Core.Ui.Extensions;

public static class GenericExtensions
{
    public static T? DeepCopyJson<T>(this T source)
    {
        if (source is null)
            return default;

        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
    }
}
