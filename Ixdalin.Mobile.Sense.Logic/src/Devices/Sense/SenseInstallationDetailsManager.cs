/*
 * Fetches a Sense device's installation details over its local connection and converts the zone
 * size into the user's preferred area unit before returning it. The device id, connection
 * repository, client factory and units manager come from the InstallationDetailsManager base
 * class, which the constructor fills by forwarding every dependency. The method looks up the
 * connection, builds a Sense service client, reads the details, rewrites ZoneSize in place and
 * wraps the result. A missing connection returns a NoConnectionInfo error. Exceptions are logged
 * and returned as typed error responses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;

using Ixdalin.Mobile.Core.Logic.Managers;

using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense
{
    internal class SenseInstallationDetailsManager : InstallationDetailsManager, ISenseInstallationDetailsManager
    {
        private readonly ILogger _logger;

        internal SenseInstallationDetailsManager(Guid deviceId,
                                         IDeviceService deviceService,
                                         ILocalConnectionInfoRepository localConnectionInfoRepository,
                                         IUnitsManager unitsManager,
                                         IConstellationManager constellationManager,
                                         IConnectivityManager connectivityManager,
                                         IHttpClientFactory clientFactory,
                                         ILogger logger)
            : base (deviceId, deviceService, localConnectionInfoRepository, unitsManager, constellationManager, connectivityManager, clientFactory, logger)
        {
            // The logger is kept here as well as passed to the base, because this class logs its
            // own failures.
            _logger = logger;
        }

        public async Task<Response<SenseInstallationDetails>> GetInstallationDetailsAsync()
        {
            // DeviceId and LocalConnectionInfoRepository are base-class members set by the base
            // constructor call above.
            var connection = LocalConnectionInfoRepository.GetLocalConnectionInfoForId(DeviceId);

            if (connection == null)
            {
                // No request is sent, and the result is null.
                return new Response<SenseInstallationDetails>(null, AppErrorConstants.NoConnectionInfo);
            }

            try
            {
                ISenseDeviceService senseService = ClientFactory.CreateSenseServiceFor(connection);

                SenseInstallationDetails response = await senseService.GetInstallationDetailsAsync()
                                                                        .ExecuteBlockingCall()
                                                                        .ConfigureAwait(false);

                // Note: Only show the sense installation details that the user requested in Settings
                Type areaType = UnitsManager.GetPreferredUnitTypeArea();
                // The converted value goes through double and is truncated toward zero by the int
                // cast. For example, a converted 12.9 is stored as 12, so fractional sizes are
                // lost in the returned details.
                response.ZoneSize = (int)Convert.ToDouble(areaType.Cast((double)response.ZoneSize));

                // The same object read from the device is returned, now carrying the converted
                // ZoneSize.
                return response.AsResponse();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);
                // Failures in the request or the unit conversion both end here as a typed error
                // response.
                return exception.AsErrorResponse<SenseInstallationDetails>();
            }
        }
    }
}
