/*
 * Reports whether any local API is available and totals the alerts.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

public interface ISupportManager
{
    bool CheckAtLeastOneLocalApiAvailable();
    Task<Response<int>> GetTotalAlertCountAsync();
}
