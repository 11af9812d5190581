/*
 * Copies values between objects by reflection, matching public properties by name from readable
 * source properties to writable destination properties; the one-argument overload builds the
 * destination with its parameterless constructor, then delegates to the two-argument copy.
 */
using System.Linq;

namespace Ixdalin.DeviceCommunicator.Dto
{
    internal class AutoMap
    {
        // Simple automapper that copies all the public properties with the same name from one object to another
        public static void Copy<Tsrc, Tdst>(Tsrc src, Tdst dst)
        {
            // Properties come from the generic type arguments, not the runtime types, so
            // properties only on a derived runtime type are skipped.
            var srcProperties = typeof(Tsrc).GetProperties().Where(p => p.CanRead);
            var dstProperties = typeof(Tdst).GetProperties().Where(p => p.CanWrite);

            foreach (var srcProp in srcProperties)
            {
                // Match is by exact name only; types are not compared, so incompatible types make
                // SetValue throw.
                var dstProp = dstProperties.FirstOrDefault(x => x.Name == srcProp.Name);
                if (dstProp != null)
                {
                    dstProp.SetValue(dst, srcProp.GetValue(src, null), null);
                }
            }
        }

        public static Tdst Copy<Tsrc, Tdst>(Tsrc src) where Tdst : new()
        {
            var dst = new Tdst();
            Copy(src, dst);
            return dst;
        }
    }
}
