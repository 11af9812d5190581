/*
 * Immutable HSV colour value that is set only through its constructors.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class HsvLightData
    {
        public HsvLightData(int hue, int value, int saturation)
        {
            Hue = hue;
            Value = value;
            Saturation = saturation;
        }

        /// <summary>
        /// Defaults saturation to 100, so new HsvLightData(200, 80) gives hue 200, value 80 and
        /// saturation 100.
        /// </summary>
        public HsvLightData(int hue, int value) : this(hue, value, 100) 
        { 
        }

        public int Hue { get; }

        public int Saturation { get; }

        public int Value { get; }
    }
}
