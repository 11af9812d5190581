/*
 * Sends commands to motorised screens and reads their status. Each public command method pairs the
 * caller's screen list with a private builder, and the builder turns each component into a
 * ComponentAction holding one command for that screen. The base class's ExecuteForAllComponents
 * runs that work and gathers a ControlResult. Identification uses the serial variant instead.
 * Status reads first try a monitor cache shared through the base class under MonitorLock, and fall
 * back to the component status API only when no cached status exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Refit;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Utils.SignalR;
using ScreenStatus = Ixdalin.Mobile.Sdk.Core.Models.ScreenStatus;

namespace Ixdalin.Mobile.Sdk.IotData.Services;

internal class ScreenService : BaseComponentService, IScreenService
{
    public ScreenService(ILogger logger, IEventAggregator eventAggregator, ISignalr signalr) : base(logger, eventAggregator, signalr)
    {
    }

    /// <summary>
    /// Returns the cached status when a monitor for this screen has one; otherwise it fetches and
    /// maps a fresh status from the API.
    /// </summary>
    public async Task<ScreenStatus> GetStatusAsync(Screen screen)
    {
        try
        {
            // The lock guards only the shared monitor map. The remote fetch sits outside it, since
            // await is not allowed inside a lock block, and this also keeps the round trip from
            // blocking other readers of the map.
            lock (MonitorLock)
            {
                if (MonitorRepository.TryGetValue(screen.Id, out var monitor) && monitor.LastStatus is not null)
                {
                    return (ScreenStatus)monitor.LastStatus;
                }
            }

            // The full name is needed here because the ScreenStatus alias at the top points to the
            // Core model. The API result is cast to the communicator DTO and then mapped into that
            // model.
            return ComponentStatusMapper.ToModel((Ixdalin.DeviceCommunicator.Dto.ScreenStatus)await ComponentStatusApi.GetComponentStatusAsync(screen.Id).ConfigureAwait(false));
        }
        catch (ApiException exception)
        {
            // Refit failures are rethrown as SdkException carrying the request message, HTTP
            // method and status code; exceptions of other types pass through unchanged.
            throw new SdkException<string>(exception.RequestMessage, exception.HttpMethod, exception.StatusCode, null);
        }
    }

    public Task<ControlResult> MoveUpAsync(List<Screen> screens)
    {
        return ExecuteForAllComponents(screens, GetMoveUpCommands);
    }

    public Task<ControlResult> MoveDownAsync(List<Screen> screens)
    {
        return ExecuteForAllComponents(screens, GetMoveDownCommands);
    }

    public Task<ControlResult> StopAsync(List<Screen> screens)
    {
        return ExecuteForAllComponents(screens, GetStopCommands);
    }

    public Task<ControlResult> MoveToPositionAsync(List<Screen> screens, double position)
    {
        // WifiRestLocal is the only entry in the supported-connection list passed for absolute
        // positioning.
        return ExecuteForAllComponents(screens, position, GetMoveToPositionCommands, supportedConnections: new List<ConnectionProtocolTypeEnum>() { ConnectionProtocolTypeEnum.WifiRestLocal });
    }

    public Task<ControlResult> LockScreenAsync(List<Screen> screens, bool isLocked)
    {
        return ExecuteForAllComponents(screens, isLocked, GetLockCommands);
    }

    public Task<ControlResult> IdentifyAsync(IList<Screen> screens)
    {
        // Runs through the serial variant, unlike every other command here.
        return ExecuteForAllComponentsSerial(screens, GetIdentifyCommands);
    }

    public Task<ControlResult> MoveToMyPositionAsync(IList<Screen> screens)
    {
        return ExecuteForAllComponents(screens, GetMoveScreenToMyPositionCommands);
    }

    public Task<ControlResult> SaveMyPositionAsync(IList<Screen> screens, double position)
    {
        return ExecuteForAllComponents(screens, position, GetSaveScreenMyPositionCommands);
    }

    /// <summary>
    /// The builders are lazy Select projections producing one action per component, so commands are
    /// built only when the base method enumerates them.
    /// </summary>
    private IEnumerable<ComponentAction> GetMoveUpCommands(IEnumerable<Component> screens)
    {
        return screens.Select(screen => new ComponentAction(new ScreenMoveCommand
        {
            ComponentId = screen.Id.ToString(),
            Direction = ScreenDirection.Up
        }, screen));
    }

    private IEnumerable<ComponentAction> GetMoveDownCommands(IEnumerable<Component> screens)
    {
        return screens.Select(screen => new ComponentAction(new ScreenMoveCommand
        {
            ComponentId = screen.Id.ToString(),
            Direction = ScreenDirection.Down
        }, screen));
    }

    private IEnumerable<ComponentAction> GetStopCommands(IEnumerable<Component> screens)
    {
        // Every stop command is sent with Force set to true.
        return screens.Select(screen => new ComponentAction(new ScreenStopCommand
        {
            ComponentId = screen.Id.ToString(),
            Force = true
        }, screen));
    }

    private IEnumerable<ComponentAction> GetMoveToPositionCommands(IEnumerable<Component> screens, double position)
    {
        // The lambda captures a single position, so every screen in the batch receives the same
        // target value.
        return screens.Select(screen => new ComponentAction(new ScreenPositionCommand
        {
            ComponentId = screen.Id.ToString(),
            Position = position
        }, screen));
    }

    private IEnumerable<ComponentAction> GetLockCommands(IEnumerable<Component> screens, bool isLocked)
    {
        // One Enable value from isLocked applies to the whole batch, locking or unlocking all
        // screens together.
        return screens.Select(screen => new ComponentAction(new ScreenLockCommand
        {
            ComponentId = screen.Id.ToString(),
            Enable = isLocked
        }, screen));
    }

    private IEnumerable<ComponentAction> GetIdentifyCommands(IEnumerable<Component> screens)
    {
        return screens.Select(screen => new ComponentAction(new ScreenIdentifyCommand
        {
            ComponentId = screen.Id.ToString(),
        }, screen));
    }

    private IEnumerable<ComponentAction> GetMoveScreenToMyPositionCommands(IEnumerable<Component> screens)
    {
        return screens.Select(screen => new ComponentAction(new ScreenMyButtonCommand
        {
            ComponentId = screen.Id.ToString(),
        }, screen));
    }

    private IEnumerable<ComponentAction> GetSaveScreenMyPositionCommands(IEnumerable<Component> screens, double position)
    {
        return screens.Select(screen => new ComponentAction(new ScreenMyButtonCommand
        {
            ComponentId = screen.Id.ToString(),
        }, screen));
    }
}
