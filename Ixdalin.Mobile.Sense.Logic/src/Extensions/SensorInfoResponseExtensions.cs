using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Extensions;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class SensorInfoResponseExtensions
    {
        #region "Public Methodes"
        /// <summary>
        /// Get the sensor type enum value from the sensor info response
        /// </summary>
        /// <param name="sensorInfo"></param>
        /// <returns></returns>
        public static SensorType GetSensorTypeEnum(this SensorInfoResponse sensorInfo)
        {
            // Converts the sensor type description text into the SensorType enum value.
            return EnumDescriptionConversion.GetValueFromDescription<SensorType>(sensorInfo.SensorType);
        }
        #endregion
    }
}
