/*
 * Follows one device component after a command, turning its raw status reports into estimated
 * positions and states that are published as Prism events. StartAsync loads the current status
 * through the status API, subscribes to hub updates that replace the stored status, and starts a
 * one-second timer that reprocesses the stored status on every tick. Each tick dispatches by
 * status type to the screen, roof, light or heater routine. These routines read the caller-set
 * LastCommand, TargetPosition, RetryAction and IsRetryForced, keep LastStatus and
 * EstimatedPosition between ticks, and use two stopwatches for time windows. When a routine
 * decides the action is finished, StopTriggeredStateTimer stops the timer, resets the stopwatches,
 * runs the cleanup callback and unsubscribes.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using Prism.Events;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Events;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Helpers;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models.Commands;
using Ixdalin.Mobile.Sdk.IotData.Utils.SignalR;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Timers;
using Component = Ixdalin.Mobile.Sdk.Core.Models.Component;
using HeaterStatus = Ixdalin.DeviceCommunicator.Dto.HeaterStatus;
using LightStatus = Ixdalin.DeviceCommunicator.Dto.LightStatus;
using RoofStatus = Ixdalin.DeviceCommunicator.Dto.RoofStatus;
using ScreenStatus = Ixdalin.DeviceCommunicator.Dto.ScreenStatus;
using HeaterStatusModel = Ixdalin.Mobile.Sdk.Core.Models.HeaterStatus;
using LightStatusModel = Ixdalin.Mobile.Sdk.Core.Models.LightStatus;
using RoofStatusModel = Ixdalin.Mobile.Sdk.Core.Models.RoofStatus;
using ScreenStatusModel = Ixdalin.Mobile.Sdk.Core.Models.ScreenStatus;
namespace Ixdalin.Mobile.Sdk.IotData.Services;

internal class ComponentStateSignalr : IComponentStateMonitor, IDisposable
{
    /// <summary>
    /// Ticks are one second apart, so the per-second velocities below are applied as one fixed step
    /// per tick.
    /// </summary>
    private const double PollingIntervalInMs = 1000; // 1 sec

    /// <summary>
    /// Screen estimate step: moving from 0 toward a target of 100, the estimate reaches 96 after 12
    /// ticks and is clamped to 100 on the 13th.
    /// </summary>
    private const double Velocity = 8; // 8% for each second
    
    /// <summary>
    /// Roof tilt estimate step: moving from 30 toward a target of 0 takes 10 ticks (27, 24, … 0).
    /// </summary>
    private const double TiltVelocity = 3; // 3% for each second

    /// <summary>
    /// Started by StartAsync and reset when tracking stops; it drives the 2-second manual-override
    /// window and the 10-second light limit.
    /// </summary>
    private readonly Stopwatch _elapsedTimeStopwatch;
    /// <summary>
    /// Started when a stop command is processed; it lets a stop settle for 1 or 2 seconds before an
    /// undefined or unknown report is accepted.
    /// </summary>
    private readonly Stopwatch _elapsedTimeSinceStopCommand;

    private readonly IEventAggregator _eventAggregator;
    private readonly IComponentStatusApi _componentStatusApi;
    private readonly ILogger _logger;

    private readonly Component _component;
    private readonly Action<Component> _componentCleanupAction;
    /// <summary>
    /// Cast to the concrete type; Subscribe and Unsubscribe are called through it.
    /// </summary>
    private readonly Signalr _signalr;

    private Timer? _triggeredStateTimer;
    private Subscription? _subscription;
    /// <summary>
    /// Latest raw status, set from the API in StartAsync and replaced by each hub update; every
    /// tick reprocesses whichever value is current.
    /// </summary>
    private ComponentStatus? _status;

    public ComponentStateSignalr(
      ISignalr signalr,
      IEventAggregator eventAggregator,
      IComponentStatusApi componentStatusApi,
      ILogger logger,
      Component component,
      Action<Component> componentCleanupAction)
    {
        _componentStatusApi = componentStatusApi;
        _eventAggregator = eventAggregator;
        _logger = logger;
        _component = component;
        _componentCleanupAction = componentCleanupAction;
        _signalr = (signalr as Signalr)!;
        _subscription = null;
        _status = null;
        _triggeredStateTimer = null;

        _elapsedTimeStopwatch = new Stopwatch();
        _elapsedTimeSinceStopCommand = new Stopwatch();
    }

    /// <summary>
    /// Set by the caller; it decides the target and which branch each routine takes.
    /// </summary>
    public ComponentCommand? LastCommand { get; set; }
    /// <summary>
    /// Model of the previous report, stored before the estimate is written in, so the next tick can
    /// tell whether the device reported a new position.
    /// </summary>
    public IComponentStatus? LastStatus { get; set; }
    
    /// <summary>
    /// Position that listeners receive; it starts from the reported value and is stepped toward
    /// TargetPosition while the device reports no change.
    /// </summary>
    public double EstimatedPosition { get; set; }

    public double TargetPosition { get; set; }

    public RetryForced? RetryAction { get; set; }

    public bool IsRetryForced { get; set; }

    /// <summary>
    /// Each call fetches the status again, but the subscription and timer are only created when
    /// missing. A second call while the timer runs therefore only refreshes the stored status.
    /// After a stop both fields are null, so a new call subscribes again and starts fresh timing.
    /// </summary>
    public async Task StartAsync()
    {
        ComponentStatus a = await _componentStatusApi.GetComponentStatusAsync(_component.Id).ConfigureAwait(false);
        _status = a;
        if (_subscription == null)
        {
            _subscription = await (_signalr.Subscribe(_component, OnStatus))!;
        }

        if (_triggeredStateTimer == null)
        {
            _triggeredStateTimer = new Timer();
            _triggeredStateTimer.Elapsed += OnTriggeredStateTimerElapsed;
            _triggeredStateTimer.Interval = PollingIntervalInMs;
            _triggeredStateTimer.AutoReset = true;
        }

        // Already running: the stopwatch is not restarted, so the time windows keep counting from
        // the first start.
        if (_triggeredStateTimer.Enabled)
        {
            return;
        }

        _triggeredStateTimer.Interval = PollingIntervalInMs;
        _triggeredStateTimer.Start();
        _elapsedTimeStopwatch.Start();
    }

    /// <summary>
    /// Blocks on the async teardown; StopTriggeredStateTimer also calls it, so ending tracking
    /// always unsubscribes.
    /// </summary>
    public void Dispose()
    {
        DisposeAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// Picks a routine by the runtime type of the stored status; a status of any other type does
    /// nothing. An exception is logged and ends tracking instead of repeating every second.
    /// </summary>
    private void OnTriggeredStateTimerElapsed(object sender, ElapsedEventArgs e)
    {
        try
        {
            if (_status is ScreenStatus screenStatus)
            {
                StartTriggerScreenStatus(screenStatus);
            }
            else if (_status is RoofStatus roofStatus)
            {
                StartTriggerRoofStatus(roofStatus);
            }
            else if (_status is LightStatus lightStatus)
            {
                StartTriggerLightStatus(lightStatus);
            }
            else if (_status is HeaterStatus heaterStatus)
            {
                StartTriggerHeaterStatus(heaterStatus);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            StopTriggeredStateTimer();
        }
    }

    private void StopTriggeredStateTimer()
    {
        // After the first stop, Dispose nulls the timer, so later calls return here and do
        // nothing.
        if (_triggeredStateTimer == null || !_triggeredStateTimer.Enabled)
        {
            return;
        }

        _triggeredStateTimer.Stop();
        _logger.LogInfo(
          $"Stopped listening to {_component.ComponentType} {_component.Id} with elapsed time: {_elapsedTimeStopwatch.Elapsed.TotalSeconds} seconds.");
        _elapsedTimeStopwatch.Stop();
        _elapsedTimeStopwatch.Reset();
        _elapsedTimeSinceStopCommand.Stop();
        _elapsedTimeSinceStopCommand.Reset();
        _componentCleanupAction(_component);
        Dispose();
    }

    /// <summary>
    /// Timer errors are swallowed and the field is cleared in any case, so the unsubscribe step
    /// still runs. Afterwards both fields are null, which lets StartAsync build new ones.
    /// </summary>
    private async Task DisposeAsync()
    {
        try
        {
            _triggeredStateTimer!.Stop();
            _triggeredStateTimer.Dispose();
        }
        catch { }
        finally
        {
            _triggeredStateTimer = null;
        }

        await (_signalr.Unsubscribe(_subscription!))!;
        _subscription = null;
    }

    /// <summary>
    /// Every hub update replaces the stored status for the next tick. Only a screen reporting
    /// Stopped is processed at once, so its end is published without waiting up to a second.
    /// </summary>
    private Task OnStatus(ComponentStatus status)
    {
        _status = status;
        _logger.LogTrace(
          $"\r\n------- ON STATUS -------\r\n{JsonConvert.SerializeObject(status, Formatting.Indented)}\r\n-------------------------\r\n");
        if (status is ScreenStatus screenStatus)
        {
            if (screenStatus.State == ScreenState.Stopped)
            {
                StartTriggerScreenStatus(screenStatus);
            }
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Derives the target from the last command and corrects device states that arrive too early or
    /// too late. It then steps the estimate and publishes the model with the estimate as its
    /// position.
    /// </summary>
    private void StartTriggerScreenStatus(ScreenStatus screenStatus)
    {
        // A Stopped result ends tracking and publishes LastStatus instead, which holds the
        // reported position rather than the estimate, together with the retry object. Other states
        // are published with no retry object.
        void HandleNewStatus(ScreenStatusModel locScreenStatus)
        {
            object? message = null;

            // A forced retry is marked active and given the current target on every publish.
            if (RetryAction != null && IsRetryForced)
            {
                RetryAction.IsForceRetryActive = true;
                RetryAction.TargetPosition = TargetPosition;
            }

            if (locScreenStatus.State == ScreenStateEnum.Stopped)
            {
                StopTriggeredStateTimer();
                locScreenStatus = (LastStatus as ScreenStatusModel)!;
                message = RetryAction;
            }

            var screenStatusChangedEvent = _eventAggregator.GetEvent<ScreenStatusChangedEvent>();
            var payload = new ScreenStatusChangedEventPayload
            {
                State = locScreenStatus!,
                Component = (_component as Screen)!,
                RetryAction = message,
            };

            screenStatusChangedEvent.Publish(payload);
        }

        // For the preset-button command, a Stopped or Stopping report away from the target is
        // turned back into a movement using the reported position. Any Stopping state is then
        // judged against the estimate.
        void CalculateState(ScreenStatusModel locScreenStatus)
        {
            if (LastCommand is ScreenMyButtonCommand)
            {
                if (locScreenStatus.State is ScreenStateEnum.Stopped or ScreenStateEnum.Stopping && locScreenStatus.Position.HasValue && TargetPosition != locScreenStatus.Position.Value)
                {
                    CalculateStateForGivenPosition(locScreenStatus, locScreenStatus.Position.Value);
                }
            }

            if (locScreenStatus.State == ScreenStateEnum.Stopping)
            {
                CalculateStateForGivenPosition(locScreenStatus, EstimatedPosition);
            }
        }

        void CalculateStateForGivenPosition(ScreenStatusModel locScreenStatus, double locCurrentPosition)
        {
            // Direction with a tolerance of 0.0005: target 40 and position 60 gives MovingDown,
            // while target 40 and position 40.0003 gives Stopped.
            if (TargetPosition < locCurrentPosition - 0.0005)
            {
                locScreenStatus.State = ScreenStateEnum.MovingDown;
            }
            else if (TargetPosition > locCurrentPosition + 0.0005)
            {
                locScreenStatus.State = ScreenStateEnum.MovingUp;
            }
            else
            {
                locScreenStatus.State = ScreenStateEnum.Stopped;
            }
        }

        // Moves the estimate one Velocity step toward the target and clamps it there; other states
        // leave it unchanged. Example: estimate 52, target 50, MovingDown gives 44, which is
        // clamped to 50.
        void CalculateEstimatedPosition(ScreenStatusModel locScreenStatus)
        {
            if (locScreenStatus.State == ScreenStateEnum.MovingDown)
            {
                EstimatedPosition -= Velocity;
                if (EstimatedPosition < TargetPosition)
                {
                    EstimatedPosition = TargetPosition;
                }
            }
            else if (locScreenStatus.State == ScreenStateEnum.MovingUp)
            {
                EstimatedPosition += Velocity;
                if (EstimatedPosition > TargetPosition)
                {
                    EstimatedPosition = TargetPosition;
                }
            }
        }

        // A position command uses its value and a move command goes to 100 for up or 0 for down. A
        // lock takes the reported position and the preset button takes the preset. A stop keeps
        // the previous target and starts the stop stopwatch.
        if (LastCommand is ScreenPositionCommand screenPositionCommand)
        {
            TargetPosition = screenPositionCommand.Position;
        }
        else if (LastCommand is ScreenMoveCommand screenMoveCommand)
        {
            TargetPosition = screenMoveCommand.Direction == ScreenDirection.Up ? 100 : 0;
        }
        else if (LastCommand is ScreenStopCommand)
        {
            _elapsedTimeSinceStopCommand.Start();
        }
        else if (LastCommand is ScreenLockCommand && screenStatus.Position != null)
        {
            TargetPosition = screenStatus.Position.Value;
        }
        else if (LastCommand is ScreenMyButtonCommand)
        {
            TargetPosition = screenStatus.PresetPosition!.Value;
        }

        _logger.LogInfo(
          $"Status received with position: {screenStatus.Position} and state: {screenStatus.State} with Target position: {TargetPosition}");

        // Captured before the next block, so the unknown-state check further down tests what the
        // device sent, not the value that block may change.
        var state = screenStatus.State;

        // In the first 2 seconds, a Stopped report away from the target is treated as unknown,
        // since the device may not have started moving yet.
        if (TargetPosition != screenStatus.Position &&
            state == ScreenState.Stopped &&
            _elapsedTimeStopwatch.Elapsed < TimeSpan.FromSeconds(2))
        {
            screenStatus.State = null;
            _logger.LogInfo(
              $"We're altering the stopped state of a screen to unknown as the required position is not the current position with elapsed time: {_elapsedTimeStopwatch.Elapsed.TotalSeconds} seconds");
        }

        // After a stop, an unknown report becomes Stopped only once more than 2 seconds have
        // passed since the stop command was first processed.
        if (!state.HasValue && LastCommand is ScreenStopCommand &&
            _elapsedTimeSinceStopCommand.Elapsed > TimeSpan.FromSeconds(2))
        {
            screenStatus.State = ScreenState.Stopped;
        }
        
        var screenModel = ComponentStatusMapper.ToModel(screenStatus);

        if (screenModel.State != ScreenStateEnum.Stopped && LastCommand is ScreenStopCommand)
        {
            _logger.LogInfo("Screen status is not stopped and the last executed command is ScreenStopCommand, this means we are currently in the process of stopping the execution.");
            // Target below the position gives StoppingDown. Otherwise, including a missing
            // position (the lifted comparison is false), it gives StoppingUp.
            screenModel.State = TargetPosition < screenModel.Position ? ScreenStateEnum.StoppingDown
                : ScreenStateEnum.StoppingUp;
        }

        // A new reported position, or no previous status, resets the estimate to that position. A
        // stop always takes the other path, and there neither stop nor lock advances the estimate,
        // so it is held where it was.
        if ((LastStatus == null || ((ScreenStatusModel)LastStatus).Position != screenModel.Position) && LastCommand is not ScreenStopCommand)
        {
            EstimatedPosition = screenModel.Position ?? EstimatedPosition;
            CalculateState(screenModel);
        }

        else
        {
            CalculateState(screenModel);
            if (LastCommand is not ScreenStopCommand and not ScreenLockCommand)
            {
                CalculateEstimatedPosition(screenModel);
            }
        }
        

        UpdateManualModeStateIfNecessary(screenModel);

        // Copied before the estimate is written into the model, so the next comparison uses the
        // device's own position.
        LastStatus = screenModel.DeepCopyJson();
        screenModel.Position = EstimatedPosition;
        HandleNewStatus(screenModel);
    }

    /// <summary>
    /// Skye2 roofs are published almost as reported. Other roofs get a target from the command and
    /// an estimated tilt that steps toward it, and are published with tilt and requested tilt
    /// replaced by estimate and target.
    /// </summary>
    private void StartTriggerRoofStatus(RoofStatus roofStatus)
    {
        // Closed or Undefined ends tracking after publishing, and no retry object is attached.
        void HandleNewSkye2Status(RoofStatusModel locRoofStatus)
        {
            var roofStatusChangedEvent = _eventAggregator.GetEvent<RoofStatusChangedEvent>();
            var payload = new RoofStatusChangedEventPayload
            {
                State = locRoofStatus,
                Component = (_component as Roof)!
            };

            roofStatusChangedEvent.Publish(payload);

            if (locRoofStatus.State is RoofStateEnum.Closed or RoofStateEnum.Undefined)
            {
                StopTriggeredStateTimer();
            }
        }

        void HandleNewStatus(RoofStatusModel locRoofStatus)
        {
            object? retryAction = null;

            if (RetryAction != null && IsRetryForced)
            {
                RetryAction.IsForceRetryActive = true;
                RetryAction.TargetPosition = TargetPosition;
            }

            // Ending tracking publishes LastStatus, whose tilt is the reported value rather than
            // the estimate, together with the retry object.
            if (locRoofStatus.State is RoofStateEnum.Closed or RoofStateEnum.Undefined)
            {
                StopTriggeredStateTimer();
                locRoofStatus = (LastStatus as RoofStatusModel)!;
                retryAction = RetryAction;
            }

            var roofStatusChangedEvent = _eventAggregator.GetEvent<RoofStatusChangedEvent>();
            var payload = new RoofStatusChangedEventPayload
            {
                State = locRoofStatus,
                Component = (_component as Roof)!,
                RetryAction = retryAction
            };

            roofStatusChangedEvent.Publish(payload);
        }


        var status = ComponentStatusMapper.ToModel(roofStatus);
        if (_component.ComponentSubType == ComponentSubType.Skye2)
        {
            // During a stop, the direction comes from the sums of slide and tilt. For example,
            // current 30+10 against requested 50+0 gives MovingUp.
            if (status.State != RoofStateEnum.Undefined && LastCommand is RoofStopCommand &&
                status.State != RoofStateEnum.Unlocked &&
                status.State != RoofStateEnum.LockedUnsynced)
            {
                var currentCombinedPosition =
                  status.CurrentSlidePosition + status.CurrentTiltPosition;
                var requestedCombinedPosition = status.RequestedSlidePosition + status.RequestedTiltPosition;
                status.State = currentCombinedPosition < requestedCombinedPosition
                  ? RoofStateEnum.MovingUp
                  : RoofStateEnum.MovingDown;
            }

            HandleNewSkye2Status(status);
        }

        else
        {
            if (LastCommand is RoofMoveCommand moveCommand)
            {
                // MoveTo is published as reported, with no target or estimate applied.
                if (moveCommand.Action == RoofAction.MoveTo)
                {
                    LastStatus = status.DeepCopyJson();
                    HandleNewStatus(status);
                    return;
                }

                else if (moveCommand.Action == RoofAction.Up)
                {
                    // For roofs, Up sets target 0 and Down sets target 100, the reverse of the
                    // screen mapping.
                    TargetPosition = 0;
                }

                else if (moveCommand.Action == RoofAction.Down)
                {
                    TargetPosition = 100;
                }

                else
                {
                    // Any other action converts the command value using the roof's maximum tilt.
                    TargetPosition = ComponentStatusMapper.RoofTiltToPercentage(status, moveCommand.Value, status.TiltMaxDegrees);
                }
            }

            else if (LastCommand is RoofLockCommand && roofStatus.CurrentPosition.Tilt != null)
            {
                TargetPosition = ComponentStatusMapper.RoofTiltToPercentage(status, roofStatus.CurrentPosition.Tilt.Value,
                    status.TiltMaxDegrees);
            }

            // A new reported tilt, or no previous status, resets the estimate. A stop always takes
            // the other path, where the estimate is neither reset nor advanced.
            if ((LastStatus == null || ((RoofStatusModel)LastStatus).CurrentTiltPosition != status.CurrentTiltPosition) &&
                LastCommand is not RoofStopCommand)
            {
                EstimatedPosition = status.CurrentTiltPosition;
                CalculateRoofState(ref status);
            }
            
            else
            {
                CalculateRoofState(ref status);
                if (LastCommand is not RoofStopCommand and
                    not RoofLockCommand)
                {
                    //If we are stopping we don't recalculate the position 
                    CalculateEstimatedPosition(ref status);
                }
            }

            // During a stop, the published direction compares estimate and target: an estimate of
            // 30 with a target of 0 gives MovingDown.
            if (status.State != RoofStateEnum.Undefined && LastCommand is RoofStopCommand)
            {
                status.State = EstimatedPosition < TargetPosition
                    ? RoofStateEnum.MovingUp
                    : RoofStateEnum.MovingDown;
            }

            if (LastCommand is RoofStopCommand)
            {
                // Starting a running stopwatch has no effect, so stop time counts from the first
                // tick that saw the stop command.
                _elapsedTimeSinceStopCommand.Start();
            }

            UpdateManualModeStateIfNecessary(status);

            // Copied before the estimate and target overwrite the tilt fields, so the next
            // comparison sees the device values.
            LastStatus = status.DeepCopyJson();

            status.CurrentTiltPosition = EstimatedPosition;
            status.RequestedTiltPosition = TargetPosition;
            HandleNewStatus(status);
        }
    }

    /// <summary>
    /// Lights have no estimate. Each tick compares the report with the last command and publishes
    /// once the wanted values are reached, or stops after 10 seconds whatever the report shows.
    /// </summary>
    private void StartTriggerLightStatus(LightStatus lightStatus)
    {
        void HandleEventLightListener(LightStatusModel locLightStatus)
        {
            // Past 2 seconds without a forced retry, a forced retry is offered only if the report
            // has manual override enabled, and tracking ends. Before that, the offer is withdrawn
            // and the status is published without a retry object.
            if (IsRetryForced == false && HasReachedManualOverrideThreshold())
            {
                if (RetryAction != null)
                {
                    RetryAction.CanTriggerForceRetry =
                      locLightStatus.IsManualOverrideEnabled.HasValue &&
                      locLightStatus.IsManualOverrideEnabled.Value;
                }

                HandleEventAndStopListening(locLightStatus);
            }
            else
            {
                if (RetryAction != null)
                {
                    RetryAction.CanTriggerForceRetry = false;
                }

                SendLightStatus(locLightStatus);
            }
        }

        void HandleEventAndStopListening(LightStatusModel locLightStatus)
        {
            // Before 2 seconds, a matching report is published with the retry object, but the
            // timer keeps running and publishes it again on later ticks.
            if (HasReachedManualOverrideThreshold())
            {
                if (RetryAction != null && IsRetryForced == false)
                {
                    RetryAction.CanTriggerForceRetry =
                      locLightStatus.IsManualOverrideEnabled.HasValue &&
                      locLightStatus.IsManualOverrideEnabled.Value;
                }

                StopTriggeredStateTimer();
            }

            SendLightStatus(locLightStatus, true);
        }

        void HandleSwitchCommand(LightSwitchCommand locCommand, LightStatus locStatus)
        {
            // An incomplete status is published without stopping, and the comparison below is
            // skipped.
            if (locStatus.Enabled == null || locStatus.Value == null)
            {
                HandleEventLightListener(
                  ComponentStatusMapper.ToModel(locStatus));
                return;
            }

            // Done when the enabled flag matches and the value is 100 for on or 0 for off. A
            // complete report that does not match yet publishes nothing.
            if (locCommand.Enable == locStatus.Enabled!.Value && locStatus.Value == (locCommand.Enable ? 100 : 0))
            {
                HandleEventAndStopListening(
                  ComponentStatusMapper.ToModel(locStatus));
            }
        }

        void HandleDimCommand(LightDimCommand locCommand, LightStatus locStatus)
        {
            if (locStatus.Value == null)
            {
                HandleEventLightListener(
                  ComponentStatusMapper.ToModel(locStatus));
                return;
            }

            // Done when the reported value equals the requested dim value; a non-matching report
            // publishes nothing.
            if (locStatus.Value!.Value == locCommand.Value)
            {
                HandleEventAndStopListening(
                  ComponentStatusMapper.ToModel(locStatus));
            }
        }

        void HandleHsvCommand(LightHsvCommand locCommand, LightStatus locStatus)
        {
            if (locStatus.Value == null || locStatus.Hue == null || locStatus.Saturation == null)
            {
                HandleEventLightListener(
                  ComponentStatusMapper.ToModel(locStatus));
                return;
            }

            // Done only when value, hue and saturation all match the command.
            if (locStatus.Value!.Value == locCommand.Value && locStatus.Hue!.Value == locCommand.Hue &&
                locStatus.Saturation == locCommand.Saturation)
            {
                HandleEventAndStopListening(
                  ComponentStatusMapper.ToModel(locStatus));
            }
        }

        // Stored before the checks, so every tick keeps the latest light model.
        LastStatus = ComponentStatusMapper.ToModel(lightStatus);

        // Past 10 seconds the 2-second threshold is also passed, so this path always ends
        // tracking.
        if (_elapsedTimeStopwatch.Elapsed > TimeSpan.FromSeconds(10.0))
        {
            HandleEventAndStopListening(
              ComponentStatusMapper.ToModel(lightStatus));
        }
        else
        {
            switch (LastCommand)
            {
                case LightSwitchCommand lightSwitchCommand:
                    HandleSwitchCommand(lightSwitchCommand, lightStatus);
                    break;
                case LightDimCommand lightDimCommand:
                    HandleDimCommand(lightDimCommand, lightStatus);
                    break;
                case LightHsvCommand lightHsvCommand:
                    HandleHsvCommand(lightHsvCommand, lightStatus);
                    break;

                // Any other command publishes nothing, and tracking continues until the 10-second
                // limit.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Publishes on every tick with the retry object attached. Tracking ends on the first tick
    /// after 2 seconds.
    /// </summary>
    private void StartTriggerHeaterStatus(HeaterStatus heaterStatus)
    {
        void HandleEvent(HeaterStatusModel locHeaterStatus)
        {
            var heaterWorkingPowerStatusChangedEvent = _eventAggregator.GetEvent<HeaterStatusChangedEvent>();
            var payload = new HeaterStatusChangedEventPayload
            {
                State = locHeaterStatus,
                Component = (_component as Heater)!,
                RetryAction = RetryAction
            };

            heaterWorkingPowerStatusChangedEvent.Publish(payload);

            if (HasReachedManualOverrideThreshold())
            {
                StopTriggeredStateTimer();
            }
        }

        var status = ComponentStatusMapper.ToModel(heaterStatus);
        LastStatus = status;
        if (RetryAction == null)
        {
            HandleEvent(status);
        }
        else
        {
            // The forced-retry offer depends on the report's manual-override flag, but only after
            // 2 seconds and when no retry is forced.
            if (IsRetryForced == false && HasReachedManualOverrideThreshold())
            {
                RetryAction.CanTriggerForceRetry = status.IsManualOverrideEnabled.HasValue &&
                                                   status.IsManualOverrideEnabled.Value;
            }
            else
            {
                RetryAction.CanTriggerForceRetry = false;
            }

            HandleEvent(status);
        }
    }

    /// <summary>
    /// After 2 seconds without a forced retry, a report with manual override enabled (outside a
    /// stop) offers a forced retry. It also sets the screen to Stopped or the roof to Undefined,
    /// states that end tracking when published. Every other case withdraws the offer.
    /// </summary>
    private void UpdateManualModeStateIfNecessary(IComponentStatus status)
    {
        if (RetryAction == null)
        {
            return;
        }

        if (!IsRetryForced && HasReachedManualOverrideThreshold())
        {
            if (status.IsManualOverrideEnabled.HasValue && status.IsManualOverrideEnabled.Value &&
                LastCommand is not RoofStopCommand and not ScreenStopCommand)
            {
                RetryAction.CanTriggerForceRetry = true;
                if (status is ScreenStatusModel)
                {
                    ((ScreenStatusModel)status).State = ScreenStateEnum.Stopped;
                }
                else if (status is RoofStatusModel)
                {
                    ((RoofStatusModel)status).State = RoofStateEnum.Undefined;
                }

                return;
            }
        }

        RetryAction.CanTriggerForceRetry = false;
    }

    private bool HasReachedManualOverrideThreshold()
    {
        if (_elapsedTimeStopwatch == null)
        {
            return true;
        }

        // Manual-override decisions wait until more than 2 seconds have passed since tracking
        // started.
        return _elapsedTimeStopwatch.Elapsed > TimeSpan.FromSeconds(2.0);
    }

    /// <summary>
    /// Lifting or MovingUp adds TiltVelocity and closing or MovingDown subtracts it, clamped at the
    /// target; other states leave the estimate unchanged.
    /// </summary>
    private void CalculateEstimatedPosition(ref RoofStatusModel locRoofStatus)
    {
        if (locRoofStatus.State == RoofStateEnum.CurrentlyLifting || locRoofStatus.State == RoofStateEnum.MovingUp)
        {
            EstimatedPosition += TiltVelocity;
            if (EstimatedPosition > TargetPosition)
            {
                EstimatedPosition = TargetPosition;
            }
        }

        else if (locRoofStatus.State == RoofStateEnum.CurrentlyClosing ||
                 locRoofStatus.State == RoofStateEnum.MovingDown)
        {
            EstimatedPosition -= TiltVelocity;
            if (EstimatedPosition < TargetPosition)
            {
                EstimatedPosition = TargetPosition;
            }
        }
    }

    private void CalculateRoofState(ref RoofStatusModel locRoofStatus)
    {
        // After a stop has settled for more than 1 second, an Undefined report is kept, which
        // makes the publish step end tracking.
        if (locRoofStatus.State == RoofStateEnum.Undefined && LastCommand is RoofStopCommand &&
            _elapsedTimeSinceStopCommand.Elapsed > TimeSpan.FromSeconds(1))
        {
            return;
        }

        // Target below the estimate gives CurrentlyClosing and above gives CurrentlyLifting. Equal
        // values give Undefined, which ends tracking when published. For example, target 0 and
        // estimate 30 gives CurrentlyClosing. Closed, Unlocked and other states not listed are
        // left as reported.
        if (locRoofStatus.State is RoofStateEnum.Ventilation or RoofStateEnum.CurrentlyClosing
            or RoofStateEnum.CurrentlyLifting
            or RoofStateEnum.Opened or RoofStateEnum.Stopped or RoofStateEnum.Undefined or
            RoofStateEnum.MovingUp or RoofStateEnum.MovingDown)
        {
            if (TargetPosition < EstimatedPosition - double.Epsilon)
            {
                locRoofStatus.State = RoofStateEnum.CurrentlyClosing;
            }
            else if (TargetPosition > EstimatedPosition + double.Epsilon)
            {
                locRoofStatus.State = RoofStateEnum.CurrentlyLifting;
            }
            else
            {
                locRoofStatus.State = RoofStateEnum.Undefined;
            }
        }
    }

    /// <summary>
    /// The retry object is attached only when asked for, which happens on the completion and
    /// time-out paths. A forced retry is then marked active with the target.
    /// </summary>
    private void SendLightStatus(LightStatusModel locLightStatus, bool locSendRetryAction = false)
    {
        object? retryAction = null;

        if (RetryAction != null & locSendRetryAction)
        {
            if (IsRetryForced)
            {
                RetryAction!.IsForceRetryActive = true;
                RetryAction.TargetPosition = TargetPosition;
            }

            retryAction = RetryAction;
        }

        var lightStatusChangedEvent = _eventAggregator.GetEvent<LightStatusChangedEvent>();
        var payload = new LightStatusChangedEventPayload
        {
            State = locLightStatus,
            Component = (_component as Light)!
        };

        payload.RetryAction = retryAction;

        lightStatusChangedEvent.Publish(payload);
    }
}
