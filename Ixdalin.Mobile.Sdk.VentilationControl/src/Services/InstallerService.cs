/*
 * Reads live sensor and actuator data through a constellation service and reshapes it into flat
 * result objects. Each public method awaits the sensor list, and most also await the actuator
 * list. Each then picks one sensor per type code, such as "co2" or "dust", from the returned
 * values and casts it to its specific response class. The methods differ only in which sensors and
 * fields they copy and in how much missing data they tolerate. No state is kept between calls
 * beyond the constellation service built in the constructor.
 */
using System.Linq;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal;
using System.Net.Http;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    public class InstallerService : IInstallerService
    {
        /// <summary>
        /// Built once in the constructor; every method sends its requests through this one
        /// instance.
        /// </summary>
        private readonly IConstellationService _constellationService;

        public InstallerService(string ipAddress, IHttpClientFactory httpClientFactory, string apiKey = "")
        {
            // The address, factory and key are handed straight on; apiKey is optional and passed
            // unchanged.
            _constellationService = new ConstellationService(httpClientFactory, ipAddress, apiKey);
        }

        public async Task<LiveConstellationResponse> GetLiveDataAsync()
        {
            // The sensor list is awaited before the actuator list, so the two requests run one
            // after another, not in parallel.
            var wavesSensorDictionaryResponse = await _constellationService.GetSensorListAsync();
            var actuatorZeroResponse = await _constellationService.GetActuatorListAsync();

            return new LiveConstellationResponse
            {
                ConstellationActuator = actuatorZeroResponse.Actuator,
                ConstellationSensorCo2 = (ConstellationSensorCo2Response)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "co2"),
                ConstellationSensorAvoc = (ConstellationSensorAvocResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "avoc"),
                ConstellationSensorRelativeHumidity = (ConstellationSensorRelativeHumidityResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "rh"),
                ConstellationSensorTemperature = (ConstellationSensorTemperatureResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "temp"),
                ConstellationSensorLight = (ConstellationSensorLightResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "light"),
                ConstellationSensorNoise = (ConstellationSensorNoiseResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "sound"),
                ConstellationSensorDust = (ConstellationSensorDustResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "dust"),
            };
        }

        public async Task<LiveConstellationValues> GetLiveWavesConstellationValues()
        {
            var wavesSensorDictionaryResponse = await _constellationService.GetSensorListAsync();
            var actuatorZeroResponse = await _constellationService.GetActuatorListAsync();

            return new LiveConstellationValues
            {
                Airflow = actuatorZeroResponse.Actuator.Parameter.FlowRate,
                Co2 = ((ConstellationSensorCo2Response)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "co2"))?.Parameter?.Co2,
                Voc = ((ConstellationSensorAvocResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "avoc"))?.Parameter?.Concentration,
                H20 = ((ConstellationSensorRelativeHumidityResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "rh"))?.Parameter?.Humidity,
                Temperature = ((ConstellationSensorTemperatureResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "temp"))?.Parameter?.Temperature,
            };
        }

        public async Task<LiveConstellationValues> GetLiveHealthboxGoConstellationValues()
        {
            var wavesSensorDictionaryResponse = await _constellationService.GetSensorListAsync();
            var actuatorZeroResponse = await _constellationService.GetActuatorListAsync();

            return new LiveConstellationValues
            {
                Airflow = actuatorZeroResponse.Actuator.Parameter.FlowRate,
                Co2 = ((ConstellationSensorCo2Response)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "co2"))?.Parameter.Co2,
                Voc = ((ConstellationSensorAvocResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "avoc"))?.Parameter.Concentration,
                H20 = ((ConstellationSensorRelativeHumidityResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "rh"))?.Parameter.Humidity,
                Temperature = ((ConstellationSensorTemperatureResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "temp"))?.Parameter.Temperature,
            };
        }

        public async Task<LiveConstellationValues> GetLiveSenseConstellationValues()
        {
            // Only sensors are requested here; there is no actuator call, so Airflow is left
            // unset.
            var wavesSensorDictionaryResponse = await _constellationService.GetSensorListAsync();

            return new LiveConstellationValues
            {
                Co2 = ((ConstellationSensorCo2Response)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "co2"))?.Parameter.Co2,
                Voc = ((ConstellationSensorAvocResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "avoc"))?.Parameter.Concentration,
                H20 = ((ConstellationSensorRelativeHumidityResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "rh"))?.Parameter.Humidity,
                Temperature = ((ConstellationSensorTemperatureResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "temp"))?.Parameter.Temperature,
                Light = ((ConstellationSensorLightResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "light"))?.Parameter.Lux,
                Noise = ((ConstellationSensorNoiseResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "sound"))?.Parameter.Level,
                Dust1 = ((ConstellationSensorDustResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "dust"))?.Parameter.Pm1_0,
                Dust10 = ((ConstellationSensorDustResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "dust"))?.Parameter.Pm10,
                Dust25 = ((ConstellationSensorDustResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "dust"))?.Parameter.Pm2_5,
                Dust40 = ((ConstellationSensorDustResponse)wavesSensorDictionaryResponse.Values.FirstOrDefault(x => x.SensorType == "dust"))?.Parameter.Pm4_0,
            };
        }
    }
}
