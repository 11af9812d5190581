/*
 * Polls the status of one component every second after StartAsync and publishes the result as a
 * status-changed event on the Prism event aggregator. Each tick fetches the status from the status
 * API and passes it to a handler chosen by the status type (screen, roof, light or heater). The
 * screen and roof handlers derive a target from LastCommand and move an estimated position toward
 * it at a fixed step per tick. The light and heater handlers compare the status with the last
 * command and with elapsed time. Polling ends through StopTriggeredStateTimer, which resets the
 * stopwatches, runs the cleanup callback and disposes the timer, so an instance monitors one run
 * only.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Prism.Events;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Events;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.IotData.Helpers;
using Ixdalin.Mobile.Sdk.IotData.Mappers;
using Ixdalin.Mobile.Sdk.IotData.Models.Commands;
using CommunicatorTimer = System.Timers.Timer;

namespace Ixdalin.Mobile.Sdk.IotData.Services
{
    /// <summary>
    /// Holds per-run state (last command, last status, estimated and target positions, retry data)
    /// that callers set before StartAsync and that each timer tick reads and updates.
    /// </summary>
    internal class ComponentStateMonitor : IComponentStateMonitor, IDisposable
    {
        /// <summary>
        /// Poll period of the timer; the position steps below are applied once per tick, so they
        /// are amounts per second of polling.
        /// </summary>
        private const double PollingIntervalInMs                   = 1000;
        /// <summary>
        /// Amount added to or taken from a screen's estimated position on each tick where the
        /// reported position has not changed; the move commands use 0 and 100 as the two ends of
        /// travel.
        /// </summary>
        private const double Velocity                              = 8;
        /// <summary>
        /// Same as Velocity but for roof tilt, so a roof estimate covers 30 units in 10 ticks where
        /// a screen covers 80.
        /// </summary>
        private const double TiltVelocity                          = 3;
        /// <summary>
        /// Read on every tick to choose the target position and which state rules apply; nothing in
        /// this class sets it.
        /// </summary>
        public        ComponentCommand LastCommand                 { get; set; }
        public        Core.Models.IComponentStatus LastStatus      { get; set; }
        /// <summary>
        /// Position that is published instead of the reported one; it is reset to the reported
        /// position whenever that position changes, and is otherwise advanced by Velocity or
        /// TiltVelocity.
        /// </summary>
        public        double           EstimatedPosition           { get; set; }
        /// <summary>
        /// Where the last command should bring the component; the screen and roof handlers
        /// recompute it each tick from LastCommand and the status.
        /// </summary>
        public        double           TargetPosition              { get; set; }
        /// <summary>
        /// When IsRetryForced is set, the handlers mark this object active and copy TargetPosition
        /// into it before publishing. They also update CanTriggerForceRetry from the
        /// manual-override rules.
        /// </summary>
        public        RetryForced      RetryAction                 { get; set; }
        public        bool             IsRetryForced               { get; set; }
        private readonly CommunicatorTimer _triggeredStateTimer;
        /// <summary>
        /// Measures time since StartAsync; the 2, 5 and 10 second thresholds below are all read
        /// from it, and StopTriggeredStateTimer resets it.
        /// </summary>
        private readonly Stopwatch         _elapsedTimeStopwatch;
        /// <summary>
        /// Started when a stop command is seen, so the screen and roof rules can wait 1 or 2
        /// seconds before accepting the stopped state.
        /// </summary>
        private readonly Stopwatch         _elapsedTimeSinceStopCommand;

        private readonly IEventAggregator _eventAggregator;
        private readonly IComponentStatusApi _componentStatusApi;
        private readonly ILogger _logger;
        private readonly Core.Models.Component _component;
        /// <summary>
        /// Passed to the timer as its SynchronizingObject, so Elapsed handlers are marshalled
        /// through it instead of running on a thread-pool thread.
        /// </summary>
        private readonly ISynchronizeInvoke _synchronizingObject;
        /// <summary>
        /// Called once with the component when polling stops, letting the owner drop this monitor.
        /// </summary>
        private readonly Action<Core.Models.Component> _componentCleanupAction;
        /// <summary>
        /// 0 while idle and 1 while a poll is running, switched with Interlocked so overlapping
        /// ticks do not run two polls.
        /// </summary>
        private int _pollInProgress;

        public ComponentStateMonitor(IEventAggregator eventAggregator, IComponentStatusApi componentStatusApi, ILogger logger,
            Core.Models.Component component, Action<Core.Models.Component> componentCleanupAction, ISynchronizeInvoke synchronizingObject)
        {
            _componentStatusApi = componentStatusApi;
            _eventAggregator = eventAggregator;
            _logger = logger;
            _component = component;
            _componentCleanupAction = componentCleanupAction;
            _synchronizingObject = synchronizingObject;            
            _elapsedTimeStopwatch = new Stopwatch();
            _elapsedTimeSinceStopCommand = new Stopwatch();
            // The timer is only configured here; nothing polls until StartAsync starts it.
            _triggeredStateTimer = new CommunicatorTimer();

            // setting up the timer for checking state changes.
            SetupTriggeredStateTimer();
        }

        /// <summary>
        /// Starts polling and returns immediately; the first status request happens one interval
        /// later, not at once.
        /// </summary>
        public Task StartAsync()
        {
            // A second call while the timer runs does nothing, so the elapsed-time stopwatch is
            // not restarted by repeated starts.
            if (!_triggeredStateTimer.Enabled)
            {
                _elapsedTimeStopwatch.Start();
                _triggeredStateTimer.Start();
                // Setting Interval on a running System.Timers.Timer restarts its countdown, so the
                // first tick comes a full interval after this line.
                _triggeredStateTimer.Interval = PollingIntervalInMs;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Also called from StopTriggeredStateTimer, so a monitor that stops on its own disposes
        /// its timer without help from the owner.
        /// </summary>
        public void Dispose()
        {
            _triggeredStateTimer.Stop();
            _triggeredStateTimer.Dispose();
        }

        #region private methods

        /// <summary>
        /// async void because it is an event handler; every exception is caught below, since one
        /// escaping an async void method would not reach the timer.
        /// </summary>
        private async void OnTriggeredStateTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A tick that arrives while the previous poll is still running is skipped.
            if (System.Threading.Interlocked.CompareExchange(ref _pollInProgress, 1, 0) != 0)
            {
                return;
            }

            // The finally block runs even on the early return in the default case, so the
            // in-progress flag is always cleared.
            try
            {
                // get the current status of the components.
                var currentStatus = await _componentStatusApi.GetComponentStatusAsync(_component.Id).ConfigureAwait(false);

                // The handler is picked by the runtime type of the DTO returned by the API; any
                // other type ends the tick without publishing and without stopping the timer.
                switch (currentStatus)
                {
                    case ScreenStatus newScreenStatus:
                        StartTriggerScreenStatus(newScreenStatus);
                        break;
                    case RoofStatus newRoofStatus:
                        StartTriggerRoofStatus(newRoofStatus);
                        break;
                    case LightStatus newLightStatus:
                        StartTriggerLightStatus(newLightStatus);
                        break;
                    case HeaterStatus newHeaterStatus:
                        StartTriggerHeaterStatus(newHeaterStatus);
                        break;
                    default:
                        return;
                }
            }
            catch (Exception exception)
            {
                // A failed status request or handler ends monitoring rather than retrying on the
                // next tick.
                _logger.LogError(exception);

                StopTriggeredStateTimer();
            }
            finally
            {
                // Clearing the flag lets the next tick poll; without it every later tick would
                // return at the guard.
                System.Threading.Interlocked.Exchange(ref _pollInProgress, 0);
            }
        }

        /// <summary>
        /// AutoReset keeps the timer firing every interval until StopTriggeredStateTimer stops it.
        /// </summary>
        private void SetupTriggeredStateTimer()
        {
            _triggeredStateTimer.Elapsed += OnTriggeredStateTimerElapsed;
            _triggeredStateTimer.Interval = PollingIntervalInMs;
            _triggeredStateTimer.SynchronizingObject = _synchronizingObject;
            _triggeredStateTimer.AutoReset = true;
        }

        /// <summary>
        /// Ends the monitoring run: stops the timer, resets both stopwatches, notifies the owner
        /// and disposes.
        /// </summary>
        private void StopTriggeredStateTimer()
        {
            // Checking Enabled makes repeated calls in the same tick harmless: after the first
            // call the timer is stopped, so later calls skip the cleanup and Dispose.
            if (_triggeredStateTimer.Enabled)
            {
                _logger.LogInfo($"Stopped listening to {_component.ComponentType} {_component.Id} with elapsed time: {_elapsedTimeStopwatch.Elapsed.TotalSeconds} seconds.");
                _elapsedTimeSinceStopCommand.Stop();
                _elapsedTimeSinceStopCommand.Reset();
                _elapsedTimeStopwatch.Stop();
                _elapsedTimeStopwatch.Reset();
                _triggeredStateTimer.Stop();
                // The cleanup runs before Dispose and before the caller publishes its final event.
                _componentCleanupAction(_component);
                Dispose();
            }
        }

        /// <summary>
        /// Start trigger screen status
        /// </summary>
        /// <param name="screenStatus">the new ScreenStatus</param>
        private void StartTriggerScreenStatus(ScreenStatus screenStatus)
        {
            // Publishes the screen status. A Stopped state ends polling and publishes the saved
            // LastStatus, which holds the reported position rather than the estimate, together
            // with RetryAction. Any other state publishes the estimate with no retry object.
            void HandleNewStatus(Core.Models.ScreenStatus locScreenStatus)
            {
                // store when needed the related retryAction in the payload
                object? locRetryAction = null;

                // A forced retry is marked active and given the current target on every tick,
                // though the object goes into the payload only when the state is Stopped.
                if (RetryAction != null && IsRetryForced)
                {
                    RetryAction.IsForceRetryActive = true;
                    RetryAction.TargetPosition = TargetPosition;
                }

                if (locScreenStatus.State == Core.Models.ScreenStateEnum.Stopped)
                {
                    StopTriggeredStateTimer();

                    locScreenStatus = (Core.Models.ScreenStatus)LastStatus;
                    locRetryAction = RetryAction;
                }
                
                var eventAggr = _eventAggregator.GetEvent<ScreenStatusChangedEvent>();
                var payload = new ScreenStatusChangedEventPayload
                {
                    State = locScreenStatus,
                    Component = (Core.Models.Screen) _component,
                    RetryAction = locRetryAction
                };

                eventAggr.Publish(payload);
            }

            // Replaces the state with one derived from positions. For the preset command, a Closed
            // or Stopped report whose position differs from the target is judged by the reported
            // position. Any Closed report is then judged again by the estimate, which overrides
            // the first result.
            void CalculateState(Core.Models.ScreenStatus locScreenStatus)
            {
                // Check if we're already at our target position... if we are, then the state should be opened/closed and we should stop triggering
                if (LastCommand is ScreenMyButtonCommand)
                {
                    if (locScreenStatus.State == Core.Models.ScreenStateEnum.Closed ||
                        locScreenStatus.State == Core.Models.ScreenStateEnum.Stopped)
                    {
                        if (locScreenStatus.Position != null)
                        {
                            if (TargetPosition != locScreenStatus.Position.Value)
                            {
                                CalculateStateForGivenPosition(locScreenStatus, locScreenStatus.Position.Value);
                            }
                        }
                    }
                }

                if (locScreenStatus.State == Core.Models.ScreenStateEnum.Closed)
                {
                    CalculateStateForGivenPosition(locScreenStatus, EstimatedPosition);
                }
            }

            // Uses a tolerance of 0.0005 so that rounding in the position does not keep a screen
            // moving; with target 0 and position 48, 0 < 47.9995 gives Closing.
            void CalculateStateForGivenPosition(Core.Models.ScreenStatus locScreenStatus, double locCurrentPosition)
            {
                if (TargetPosition < locCurrentPosition - 0.0005)
                {
                    locScreenStatus.State = Core.Models.ScreenStateEnum.Closing;
                }
                else if (TargetPosition > locCurrentPosition + 0.0005)
                {
                    locScreenStatus.State = Core.Models.ScreenStateEnum.Opening;
                }
                else
                {
                    locScreenStatus.State = Core.Models.ScreenStateEnum.Stopped;
                }
            }

            // Moves the estimate one Velocity step toward the target and clamps it there; from 96
            // toward 100, Opening gives 104, which is clamped to 100.
            void CalculateEstimatedPosition(Core.Models.ScreenStatus locScreenStatus)
            {
                if (locScreenStatus.State == Core.Models.ScreenStateEnum.Closing)
                {
                    EstimatedPosition -= Velocity;

                    if (EstimatedPosition < TargetPosition)
                    {
                        EstimatedPosition = TargetPosition;
                    }
                }
                else if (locScreenStatus.State == Core.Models.ScreenStateEnum.Opening)
                {
                    EstimatedPosition += Velocity;

                    if (EstimatedPosition > TargetPosition)
                    {
                        EstimatedPosition = TargetPosition;
                    }
                }
            }

            // Only one branch applies per tick; with none matching, TargetPosition keeps its value
            // from earlier ticks.
            if (LastCommand is ScreenPositionCommand positionCommand)
            {
                TargetPosition = positionCommand.Position;
            }
            else if (LastCommand is ScreenMoveCommand moveCommand)
            {
                // Down means travel to 100 and any other direction to 0.
                TargetPosition = moveCommand.Direction == ScreenDirection.Down ? 100 : 0;
            }
            else if (LastCommand is ScreenStopCommand)
            {
                // Runs on every tick while the stop command is last; calling Start on a running
                // Stopwatch has no effect, so the measured time keeps counting from the first such
                // tick.
                _elapsedTimeSinceStopCommand.Start();
            }
            else if (LastCommand is ScreenLockCommand && screenStatus.Position != null)
            {
                // A lock command keeps the screen where it is by making the current position the
                // target.
                TargetPosition = (double)screenStatus.Position;
            }
            else if (LastCommand is ScreenMyButtonCommand)
            {
                // The preset command targets the preset position reported by the device.
                TargetPosition = (double)screenStatus.PresetPosition;
            }

            _logger.LogInfo($"Status received with position: {screenStatus.Position} and state: {screenStatus.State} with Target position: {TargetPosition}");

            // The reported state is captured before the override below changes it, so the next
            // check still sees what the device sent.
            var state = screenStatus.State;

            // This condition says: target position is not equal to new current position & the state is stopped
            // when there are changes that have happened on a non-coordinated screen element, this means 
            // that the state is irrelevant and we change it to unknown as long as we didn't reach the 5 seconds of elapsed time.
            if (TargetPosition != screenStatus.Position && state == ScreenState.Stopped && _elapsedTimeStopwatch.Elapsed < TimeSpan.FromSeconds(5))
            {
                // Example: the device reports Stopped at 40 while the target is 100, 3 seconds
                // after start; the state becomes unknown and the position logic decides it.
                screenStatus.State = null;
                _logger.LogInfo($"We're altering the stopped state of a screen to unknown as the required position is not the current position with elapsed time: {_elapsedTimeStopwatch.Elapsed.TotalSeconds} seconds");
            }

            // After a stop command, an unknown state is taken as Stopped once 2 seconds have
            // passed since the stop was first seen.
            if (state == null && LastCommand is ScreenStopCommand && _elapsedTimeSinceStopCommand.Elapsed > TimeSpan.FromSeconds(2))
            {
                screenStatus.State = ScreenState.Stopped;
            }

            // From here on the mapped model is changed, not the DTO.
            var currentStatus = ComponentStatusMapper.ToModel(screenStatus);

            if (currentStatus.State != Core.Models.ScreenStateEnum.Stopped && LastCommand is ScreenStopCommand)
            {
                // we are currently in the process of stopping the execution.
                _logger.LogInfo($"Screen status is not stopped and the last executed command is ScreenStopCommand, this means we are currently in the process of stopping the execution.");
                // The direction is judged from the reported position: with target 20 and position
                // 60 the state becomes StoppingClosing.
                currentStatus.State = TargetPosition < currentStatus.Position ? Core.Models.ScreenStateEnum.StoppingClosing : Core.Models.ScreenStateEnum.StoppingOpening;
            }

            // the current position is the same as the last, means that the screen is not currently moving or we are stopping it leaving the previous step.
            if ((LastStatus == null || ((Core.Models.ScreenStatus)LastStatus).Position != currentStatus.Position) && !(LastCommand is ScreenStopCommand))
            {
                // A reported position that changed resets the estimate to it; a null position
                // keeps the old estimate.
                EstimatedPosition = currentStatus.Position ?? EstimatedPosition;
                CalculateState(currentStatus);
            }
            else
            {
                // With no new position, the state is derived from the estimate, and the estimate
                // is then moved one step. Stop and lock commands leave the estimate where it is.
                CalculateState(currentStatus);

                if (!(LastCommand is ScreenStopCommand) && !(LastCommand is ScreenLockCommand))
                {
                    CalculateEstimatedPosition(currentStatus);
                }
            }

            // May force the state to Stopped when a manual override is seen, which then ends
            // polling in HandleNewStatus.
            UpdateManualModeStateIfNecessary(currentStatus);

            // The copy is taken before the position is replaced by the estimate, so the next tick
            // compares against the reported position and a Stopped publish shows it.
            LastStatus = currentStatus.DeepCopyJson();

            // The published status carries the estimate, giving a smooth position between device
            // reports.
            currentStatus.Position = EstimatedPosition;

            HandleNewStatus(currentStatus);
        }

        private void StartTriggerRoofStatus(RoofStatus roofStatus)
        {
            // Path for the Skye2 subtype: publishes the status first and then stops polling on
            // Stopped or Unknown, so the final event carries this tick's status rather than
            // LastStatus.
            void HandleNewSkye2Status(Core.Models.RoofStatus locRoofStatus)
            {
                var eventAggr = _eventAggregator.GetEvent<RoofStatusChangedEvent>();
                var payload = new RoofStatusChangedEventPayload
                {
                    State = locRoofStatus,
                    Component = (Core.Models.Roof) _component
                };

                eventAggr.Publish(payload);

                if (locRoofStatus.State == Core.Models.RoofStateEnum.Stopped ||
                    locRoofStatus.State == Core.Models.RoofStateEnum.Unknown)
                {
                    StopTriggeredStateTimer();
                }
            }

            // Same rules as the screen publisher: on Stopped or Unknown, polling ends and the
            // saved LastStatus with RetryAction is published instead.
            void HandleNewStatus(Core.Models.RoofStatus locRoofStatus)
            {
                // store when needed the related retryAction in the payload
                object? locRetryAction = null;

                if (RetryAction != null && IsRetryForced)
                {
                    RetryAction.IsForceRetryActive = true;
                    RetryAction.TargetPosition = TargetPosition;
                }

                if (locRoofStatus.State == Core.Models.RoofStateEnum.Stopped ||
                    locRoofStatus.State == Core.Models.RoofStateEnum.Unknown)
                {
                    StopTriggeredStateTimer();

                    locRoofStatus = (Core.Models.RoofStatus)LastStatus;
                    locRetryAction = RetryAction;
                }

                var eventAggr = _eventAggregator.GetEvent<RoofStatusChangedEvent>();
                var payload = new RoofStatusChangedEventPayload
                {
                    State = locRoofStatus,
                    Component = (Core.Models.Roof) _component,
                    RetryAction = locRetryAction
                };

                eventAggr.Publish(payload);
            }

            // Both roof paths work on the mapped model; the raw DTO is used later only for the
            // lock command's tilt.
            var tmpRoofStatus = ComponentStatusMapper.ToModel(roofStatus);

            // Skye2 skips estimation entirely and only relabels a stop in progress.
            if (_component.ComponentSubType == Core.Models.ComponentSubType.Skye2)
            {
                if (tmpRoofStatus.State != Core.Models.RoofStateEnum.Stopped &&
                    LastCommand is RoofStopCommand)
                {
                    // Slide and tilt are summed into one overall figure to pick a direction;
                    // current 30+10 against requested 50+0 gives 40 < 50, so StoppingOpening.
                    var overallCurrentPosition = (tmpRoofStatus.CurrentSlidePosition + tmpRoofStatus.CurrentTiltPosition);
                    var overallTargetPosition = (tmpRoofStatus.RequestedSlidePosition + tmpRoofStatus.RequestedTiltPosition);
                    tmpRoofStatus.State = overallCurrentPosition < overallTargetPosition
                        ? Core.Models.RoofStateEnum.StoppingOpening
                        : Core.Models.RoofStateEnum.StoppingClosing;
                }

                HandleNewSkye2Status(tmpRoofStatus);

                return;
            }

            if (LastCommand is RoofMoveCommand moveCommand)
            {
                // A toggle has no fixed target, so the reported status is stored and published as
                // is, without estimation.
                if (moveCommand.Action == RoofAction.ActionToggle)
                {
                    LastStatus = tmpRoofStatus.DeepCopyJson();
                    HandleNewStatus(tmpRoofStatus);
                    return;
                }

                if (moveCommand.Action == RoofAction.Close)
                {
                    // Close targets 0 and Open targets 100.
                    TargetPosition = 0;
                }
                else if (moveCommand.Action == RoofAction.Open)
                {
                    TargetPosition = 100;
                }
                else
                {
                    // Any other action carries a tilt value that the mapper converts to a
                    // percentage using the roof's maximum tilt in degrees.
                    TargetPosition = ComponentStatusMapper.RoofTiltToPercentage(tmpRoofStatus, moveCommand.Value, tmpRoofStatus.TiltMaxDegrees);
                }
            }
            else if (LastCommand is RoofLockCommand)
            {
                // A lock keeps the current tilt as the target; with no reported tilt the previous
                // target is kept.
                if (roofStatus.CurrentPosition.Tilt.HasValue)
                {
                    TargetPosition = ComponentStatusMapper.RoofTiltToPercentage(tmpRoofStatus, roofStatus.CurrentPosition.Tilt.Value, tmpRoofStatus.TiltMaxDegrees);
                }
            }

            // The estimate follows tilt only: a changed tilt resets it, otherwise it is stepped by
            // TiltVelocity unless a stop or lock command is last.
            if ((LastStatus == null || ((Core.Models.RoofStatus)LastStatus).CurrentTiltPosition != tmpRoofStatus.CurrentTiltPosition) && !(LastCommand is RoofStopCommand))
            {
                EstimatedPosition = tmpRoofStatus.CurrentTiltPosition;
                CalculateState(ref tmpRoofStatus);
            }
            else
            {
                CalculateState(ref tmpRoofStatus);

                if (!(LastCommand is RoofStopCommand) && !(LastCommand is RoofLockCommand))
                {
                    CalculateEstimatedPosition(ref tmpRoofStatus);
                }
            }

            // A stop in progress is labelled by comparing the estimate with the target: estimate
            // 40 and target 100 gives StoppingOpening.
            if (tmpRoofStatus.State != Core.Models.RoofStateEnum.Stopped && LastCommand is RoofStopCommand)
            {
                tmpRoofStatus.State = EstimatedPosition < TargetPosition ? Core.Models.RoofStateEnum.StoppingOpening : Core.Models.RoofStateEnum.StoppingClosing;
            }

            if (LastCommand is RoofStopCommand)
            {
                // Started after CalculateState, so on the first stop tick CalculateState still
                // sees zero elapsed time and keeps deriving the state.
                _elapsedTimeSinceStopCommand.Start();
            }

            UpdateManualModeStateIfNecessary(tmpRoofStatus);

            // Saved before the tilt fields are replaced, so a final Stopped publish shows the
            // reported tilt and the requested tilt from the device.
            LastStatus = tmpRoofStatus.DeepCopyJson();

            // The published status carries the estimated tilt and the computed target instead of
            // the device values.
            tmpRoofStatus.CurrentTiltPosition = EstimatedPosition;
            tmpRoofStatus.RequestedTiltPosition = TargetPosition;

            HandleNewStatus(tmpRoofStatus);
        }

        /// <summary>
        /// Start trigger light status
        /// </summary>
        private void StartTriggerLightStatus(LightStatus lightStatus)
        {
            // Before 2 seconds, or while a retry is forced, this publishes without the retry
            // object and without ending polling. After that it records whether manual override is
            // on and publishes the final event.
            void HandleEventLightListener(Core.Models.LightStatus locLightStatus)
            {
                if (!IsRetryForced && HasReachedManualOverrideThreshold())
                {
                    if (RetryAction != null)
                    {
                        RetryAction.CanTriggerForceRetry = locLightStatus.IsManualOverrideEnabled is true;
                    }
                    // The threshold already holds here, so this call always stops polling.
                    HandleEventAndStopListening(locLightStatus);
                }
                else
                {
                    if (RetryAction != null)
                    {
                        RetryAction.CanTriggerForceRetry = false;
                    }
                    HandleEvent(locLightStatus);
                }
            }

            // Publishes with the retry object, but stops polling only after the 2 second
            // threshold; earlier calls just publish.
            void HandleEventAndStopListening(Core.Models.LightStatus locLightStatus)
            {
                if (HasReachedManualOverrideThreshold())
                {
                    if (RetryAction != null && !IsRetryForced)
                    {
                        RetryAction.CanTriggerForceRetry = locLightStatus.IsManualOverrideEnabled is true;
                    }
                    StopTriggeredStateTimer();
                }
                // Runs after the stop, so the cleanup callback has already run when the event is
                // published.
                HandleEvent(locLightStatus, true);
            }

            // A null field means the light cannot be compared yet. Then the second test is false,
            // because a null compared with a value is false. A status that is complete but does
            // not match the command publishes nothing on this tick.
            void HandleSwitchCommand(LightSwitchCommand locCommand, LightStatus locStatus)
            {
                if (locStatus.Enabled == null || locStatus.Value == null)
                {
                    HandleEventLightListener(ComponentStatusMapper.ToModel(locStatus));
                }

                // Reached when the reported state equals the command, with on meaning value 100
                // and off meaning value 0.
                if (locCommand.Enable == locStatus.Enabled && locStatus.Value == (locCommand.Enable ? 100 : 0))
                {
                    HandleEventAndStopListening(ComponentStatusMapper.ToModel(locStatus));
                }
            }

            // Same pattern as the switch case, matching only the brightness value.
            void HandleDimCommand(LightDimCommand locCommand, LightStatus locStatus)
            {
                if (locStatus.Value == null)
                {
                    HandleEventLightListener(ComponentStatusMapper.ToModel(locStatus));
                }

                // Exact equality is required; a light that settles one unit away publishes nothing
                // until the 10 second limit.
                if (locStatus.Value == locCommand.Value)
                {
                    HandleEventAndStopListening(ComponentStatusMapper.ToModel(locStatus));
                }
            }

            // Same pattern, but all three of value, hue and saturation must match the command.
            void HandleHsvCommand(LightHsvCommand locCommand, LightStatus locStatus)
            {
                if (locStatus.Value == null || locStatus.Hue == null || locStatus.Saturation == null)
                {
                    HandleEventLightListener(ComponentStatusMapper.ToModel(locStatus));
                }

                if (locStatus.Value == locCommand.Value && locStatus.Hue == locCommand.Hue && locStatus.Saturation == locCommand.Saturation)
                {
                    HandleEventAndStopListening(ComponentStatusMapper.ToModel(locStatus));
                }
            }
            
            // Stored as mapped, with no position estimation for lights.
            LastStatus = ComponentStatusMapper.ToModel(lightStatus);

            // After 10 seconds the current status is published with the retry object and polling
            // ends, whether or not it matches the command.
            if (_elapsedTimeStopwatch.Elapsed > TimeSpan.FromSeconds(10))
            {
                HandleEventAndStopListening(ComponentStatusMapper.ToModel(lightStatus));
            }
            else
            {
                switch (LastCommand)
                {
                    case LightSwitchCommand command:
                        HandleSwitchCommand(command, lightStatus);
                        break;
                    case LightDimCommand command:
                        HandleDimCommand(command, lightStatus);
                        break;
                    case LightHsvCommand command:
                        HandleHsvCommand(command, lightStatus);
                        break;
                    // Any other command type publishes nothing, and polling continues until the 10
                    // second limit.
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Heater on triggered state
        /// </summary>
        private void StartTriggerHeaterStatus(HeaterStatus heaterStatus)
        {
            // Heater events always include RetryAction and are published on every tick. Polling
            // stops on the first tick more than 2 seconds after start, which at a 1 second
            // interval is about the third tick.
            void HandleEvent(Core.Models.HeaterStatus locHeaterStatus)
            {
                var eventAggr = _eventAggregator.GetEvent<HeaterStatusChangedEvent>();
                var payload = new HeaterStatusChangedEventPayload
                {
                    State = locHeaterStatus,
                    Component = (Core.Models.Heater) _component,
                    RetryAction = RetryAction
                };

                eventAggr.Publish(payload);

                if (HasReachedManualOverrideThreshold())
                {
                    StopTriggeredStateTimer();
                }
            }

            // The mapped status is stored directly without copying, since heater handling does not
            // change it afterwards.
            var tmpHeaterStatus = ComponentStatusMapper.ToModel(heaterStatus);
            LastStatus = tmpHeaterStatus;

            if (RetryAction == null)
            {
                HandleEvent(tmpHeaterStatus);
            }
            else
            {
                // Forced retry becomes possible only when no retry is already forced, the 2
                // seconds have passed and the heater reports manual override; otherwise it is
                // cleared.
                if (!IsRetryForced && HasReachedManualOverrideThreshold())
                {
                    RetryAction.CanTriggerForceRetry = tmpHeaterStatus.IsManualOverrideEnabled is true;
                }
                else
                {
                    RetryAction.CanTriggerForceRetry = false;
                }

                HandleEvent(tmpHeaterStatus);
            }
        }

        /// <summary>
        /// Used by the screen and roof handlers. When a retry object exists, it sets
        /// CanTriggerForceRetry on every call.
        /// </summary>
        private void UpdateManualModeStateIfNecessary(Core.Models.IComponentStatus status)
        {
            if (RetryAction == null)
            {
                return;
            }

            // Manual override counts only after 2 seconds and not after a stop command. Forcing
            // the state to Stopped here makes the caller's publish end polling and offer a forced
            // retry.
            if (!IsRetryForced && HasReachedManualOverrideThreshold() &&
                status.IsManualOverrideEnabled is true && !(LastCommand is RoofStopCommand) && !(LastCommand is ScreenStopCommand))
            {
                RetryAction.CanTriggerForceRetry = true;
                
                // Other status types keep their state; only the retry flag changes.
                switch (status)
                {
                    case Core.Models.ScreenStatus screenStatus:
                        screenStatus.State = Core.Models.ScreenStateEnum.Stopped;
                        break;
                    case Core.Models.RoofStatus roofStatus:
                        roofStatus.State = Core.Models.RoofStateEnum.Stopped;
                        break;
                }
            }
            else
            {
                RetryAction.CanTriggerForceRetry = false;
            }
        }
        
        /// <summary>
        /// True once more than 2 seconds have passed since StartAsync; the stopwatch is reset on
        /// stop, so the same instance started again would begin from zero.
        /// </summary>
        private bool HasReachedManualOverrideThreshold() =>
            _elapsedTimeStopwatch == null || _elapsedTimeStopwatch.Elapsed > TimeSpan.FromSeconds(2);

        /// <summary>
        /// Roof counterpart of the screen estimate step: the Stopping states also move the
        /// estimate, by TiltVelocity, clamped at the target.
        /// </summary>
        private void CalculateEstimatedPosition(ref Core.Models.RoofStatus locRoofStatus)
        {
            if (locRoofStatus.State == Core.Models.RoofStateEnum.Opening ||
                locRoofStatus.State == Core.Models.RoofStateEnum.StoppingOpening)
            {
                // Example: estimate 98 toward target 100 gives 101, clamped to 100.
                EstimatedPosition += TiltVelocity;
                if (EstimatedPosition > TargetPosition)
                {
                    EstimatedPosition = TargetPosition;
                }
            }
            else if (locRoofStatus.State == Core.Models.RoofStateEnum.Closing ||
                     locRoofStatus.State == Core.Models.RoofStateEnum.StoppingClosing)
            {
                EstimatedPosition -= TiltVelocity;
                if (EstimatedPosition < TargetPosition)
                {
                    EstimatedPosition = TargetPosition;
                }
            }
        }

        private void CalculateState(ref Core.Models.RoofStatus locRoofStatus)
        {
            // We need to make sure there's some tolerance created for the Infinity Skylight due to floating point issues
            if (locRoofStatus.State == Core.Models.RoofStateEnum.Stopped &&
                LastCommand is RoofStopCommand &&
                _elapsedTimeSinceStopCommand.Elapsed > TimeSpan.FromSeconds(1))
            {
                // Keeps a reported Stopped state once a stop command has been in effect for more
                // than 1 second, instead of recomputing it from the estimate.
                return;
            }

            // Only these states are replaced by the position comparison; any other state, such as
            // Unknown, is left as reported.
            if (locRoofStatus.State == Core.Models.RoofStateEnum.Moving ||
                locRoofStatus.State == Core.Models.RoofStateEnum.Closing ||
                locRoofStatus.State == Core.Models.RoofStateEnum.Opening ||
                locRoofStatus.State == Core.Models.RoofStateEnum.OpenUnvented ||
                locRoofStatus.State == Core.Models.RoofStateEnum.CloseVented ||
                locRoofStatus.State == Core.Models.RoofStateEnum.Stopped ||
                locRoofStatus.State == Core.Models.RoofStateEnum.StoppingOpening ||
                locRoofStatus.State == Core.Models.RoofStateEnum.StoppingClosing)
            {
                // Epsilon here is the smallest positive double, so in effect any difference
                // between target and estimate picks Closing or Opening, and only equal values give
                // Stopped.
                if (TargetPosition < EstimatedPosition - double.Epsilon)
                {
                    locRoofStatus.State = Core.Models.RoofStateEnum.Closing;
                }
                else if (TargetPosition > EstimatedPosition + double.Epsilon)
                {
                    locRoofStatus.State = Core.Models.RoofStateEnum.Opening;
                }
                else
                {
                    locRoofStatus.State = Core.Models.RoofStateEnum.Stopped;
                }
            }
        }

        /// <summary>
        /// Publishes a light status. The retry object is attached only when the caller asks for it,
        /// as on the final event; intermediate events carry none.
        /// </summary>
        private void HandleEvent(Core.Models.LightStatus locLightStatus, bool locSendRetryAction = false)
        {
            // store when needed the related retryAction in the payload
            object? locRetryAction = null;

            if ((RetryAction != null) & locSendRetryAction)
            {
                if (IsRetryForced)
                {
                    RetryAction.IsForceRetryActive = true;
                    RetryAction.TargetPosition = TargetPosition;
                }

                // The same RetryAction instance is placed in the payload, so the flags set above
                // reach subscribers.
                locRetryAction = RetryAction;
            }

            var eventAggr = _eventAggregator.GetEvent<LightStatusChangedEvent>();
            var payload = new LightStatusChangedEventPayload
            {
                State = locLightStatus,
                Component = (Core.Models.Light) _component,
                RetryAction = locRetryAction
            };

            eventAggr.Publish(payload);
        }
        #endregion
    }
}
