/*
 * Converts device-communicator status DTOs for screens, roofs, lights, heaters and rain sensors
 * into the SDK's core status models, and converts roof tilt between degrees and percentages. Each
 * ToModel is an extension method on its DTO. The roof mapper first fills in a missing desired
 * position, then builds the model, then derives both tilt percentages from the model's
 * TiltMaxDegrees through RoofTiltToPercentage. Private helpers translate DTO state values and fall
 * back to an Unknown value for missing or unlisted states. The light, heater and rain-sensor
 * mappers return null for a null source, while the screen and roof mappers read the source
 * directly.
 */
using System;
using Ixdalin.Mobile.Sdk.Core.Models;
using Dto = Ixdalin.DeviceCommunicator.Dto;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class ComponentStatusMapper
    {
        /// <summary>
        /// Fields are copied one to one; only State is translated, through GetScreenStateFromDto.
        /// </summary>
        public static ScreenStatus ToModel(this Dto.ScreenStatus source)
        {
            return new ScreenStatus
            {
                ComponentId = source.ComponentId,
                Locked = source.Locked,
                Position = source.Position,
                PresetPosition = source.PresetPosition,
                State = GetScreenStateFromDto(source.State),
                IsManualOverrideEnabled = source.ManualOverride,
            };
        }

        public static RoofStatus ToModel(this Dto.RoofStatus source)
        {
            // The copy happens only when both desired stack and tilt are missing, and it writes
            // into the caller's DTO. The requested positions then equal the current ones, and the
            // differences in GetSkye2StateEnumFromDto become zero instead of null. If only one of
            // the two is missing, it stays null.
            if (!source.DesiredPosition.Stack.HasValue && !source.DesiredPosition.Tilt.HasValue)
            {
                source.DesiredPosition.Stack = source.CurrentPosition.Stack;
                source.DesiredPosition.Tilt = source.CurrentPosition.Tilt;
            }
            RoofStatus roofStatus = new RoofStatus
            {
                ComponentId = source.ComponentId,
                CurrentSlidePosition = source.CurrentPosition.Stack.GetValueOrDefault(),
                RequestedSlidePosition = source.DesiredPosition.Stack.GetValueOrDefault(),
                State = GetSkye2StateEnumFromDto(source),
                IsLocked = source.Locked,
                IsManualOverrideEnabled = source.ManualOverride,
            };
            // Without a reported maximum, TiltMaxDegrees keeps the value RoofStatus gives it
            // itself. It must be settled before the two conversions below, since both divide by
            // it.
            if (source.MaxTiltPosition.HasValue)
            {
                roofStatus.TiltMaxDegrees = source.MaxTiltPosition.Value;
            }
            // A missing tilt counts as 90 degrees. Passing TiltMaxDegrees as maxTilt makes the
            // rescaling multiplier in RoofTiltToPercentage exactly 1, so the result is degrees *
            // 100 / TiltMaxDegrees; with a maximum of 135, a tilt of 90 gives about 66.7.
            roofStatus.CurrentTiltPosition = RoofTiltToPercentage(roofStatus, source.CurrentPosition.Tilt.GetValueOrDefault(90), roofStatus.TiltMaxDegrees);
            roofStatus.RequestedTiltPosition = RoofTiltToPercentage(roofStatus, source.DesiredPosition.Tilt.GetValueOrDefault(90), roofStatus.TiltMaxDegrees);

            return roofStatus;
        }

        public static LightStatus ToModel(this Dto.LightStatus source)
        {
            if (source == null)
            {
                return null;
            }

            LightStatus lightStatus = new LightStatus
            {
                ComponentId = source.ComponentId,
                Hue = !source.Hue.HasValue ? 0 : Convert.ToUInt32(source.Hue),
                Intensity = !source.Value.HasValue ? 0 : Convert.ToUInt32(source.Value),
                State = GetLightStateFromDto(source),
                IsManualOverrideEnabled = source.ManualOverride,
            };

            return lightStatus;
        }

        public static HeaterStatus ToModel(this Dto.HeaterStatus source)
        {
            if (source == null)
            {
                return null;
            }

            HeaterStatus heaterStatus = new HeaterStatus
            {
                ComponentId = source.ComponentId,
                Enabled = source.Enabled.GetValueOrDefault(),
                Intensity = source.Value.GetValueOrDefault(100),
                IsManualOverrideEnabled = source.ManualOverride,
            };

            return heaterStatus;
        }

        public static RainSensorStatus ToModel(this Dto.RoofStatus.RainSensorStatus sensor)
        {
            if (sensor == null)
            {
                return null;
            }

            RainSensorStatus rainSensorStatus = new RainSensorStatus
            {
                IsAvailable = sensor.Available,
                RainSensorEnabled = sensor.Enable
            };

            return rainSensorStatus;
        }

        /// <summary>
        /// Maps 0..BladesVerticalPercentage linearly onto 0..90 degrees, and the rest up to 100
        /// linearly onto 90..TiltMaxDegrees. Example with BladesVerticalPercentage 60 and
        /// TiltMaxDegrees 130: 30% gives 30 * 1.5 = 45 degrees, and 80% gives 90 + 20 * (40 / 40) =
        /// 110 degrees.
        /// </summary>
        public static double PercentageToRoofTilt(RoofStatus status, double tiltPercentage)
        {
            if (tiltPercentage > status.BladesVerticalPercentage)
            {
                double diffTilt = tiltPercentage - status.BladesVerticalPercentage;
                double multiplier = (status.TiltMaxDegrees - 90d) / (100d - status.BladesVerticalPercentage);
                return 90d + diffTilt * multiplier;
            }
            else
            {
                return tiltPercentage * (90 / status.BladesVerticalPercentage);
            }
        }

        /// <summary>
        /// Angles above 90 are first rescaled from a 90..maxTilt range to
        /// 90..status.TiltMaxDegrees; then one linear scale, degrees * 100 / TiltMaxDegrees,
        /// applies. Example with maxTilt 150, TiltMaxDegrees 120 and tilt 130: 90 + 40 * (30 / 60)
        /// = 110, and 110 * 100 / 120 ≈ 91.7. This matches PercentageToRoofTilt exactly only when
        /// BladesVerticalPercentage equals 9000 / TiltMaxDegrees.
        /// </summary>
        public static double RoofTiltToPercentage(RoofStatus status, double tiltDegrees, double maxTilt)
        {
            if (tiltDegrees > 90d)
            {
                double tiltDif = tiltDegrees - 90d;
                double multiplier = (status.TiltMaxDegrees - 90d) / (maxTilt - 90d);
                tiltDegrees = 90d + tiltDif * multiplier;
            }
            return tiltDegrees * 100d / status.TiltMaxDegrees;
        }

        /// <summary>
        /// A null state, or one not listed below, gives Unknown.
        /// </summary>
        private static ScreenStateEnum GetScreenStateFromDto(Dto.ScreenState? state)
        {
            if (state.HasValue)
            {
                switch (state.GetValueOrDefault())
                {
                    case Dto.ScreenState.Idle:
                        return ScreenStateEnum.Idle;
                    case Dto.ScreenState.Opening:
                        return ScreenStateEnum.Opening;
                    case Dto.ScreenState.Closing:
                        return ScreenStateEnum.Closing;
                    case Dto.ScreenState.Open:
                        return ScreenStateEnum.Open;
                    case Dto.ScreenState.Close:
                        return ScreenStateEnum.Close;
                }
            }
            return ScreenStateEnum.Unknown;
        }

        private static RoofStateEnum GetSkye2StateEnumFromDto(Dto.RoofStatus roofStatus)
        {
            if (!roofStatus.State.HasValue)
            {
                return RoofStateEnum.Unknown;
            }
            switch (roofStatus.State.Value)
            {
                // Every automatic closure and the alert closure surface as Idle.
                case Dto.RoofStatus.StateEnum.Idle:
                case Dto.RoofStatus.StateEnum.AutoRainClosure:
                case Dto.RoofStatus.StateEnum.AutoTemperatureClosure:
                case Dto.RoofStatus.StateEnum.AutoAdvancedEnvironmentClosure:
                case Dto.RoofStatus.StateEnum.AutoInClimateClosure:
                case Dto.RoofStatus.StateEnum.AlertClosure:
                    return RoofStateEnum.Idle;
                case Dto.RoofStatus.StateEnum.ManualAction:
                    return RoofStateEnum.ManuallyMoving;
                case Dto.RoofStatus.StateEnum.Timeout:
                    return RoofStateEnum.Timeout;
                // AtTarget is reported as movement. An explicit Direction decides first; otherwise
                // the sign of desired minus current, for tilt and then stack, picks the state,
                // with a 0.5 dead band.
                case Dto.RoofStatus.StateEnum.AtTarget:
                    switch (roofStatus.Direction)
                    {
                        case Dto.RoofStatus.DirectionEnum.TiltOpening:
                            return RoofStateEnum.Opening;
                        case Dto.RoofStatus.DirectionEnum.TiltClosing:
                            return RoofStateEnum.Closing;
                        case Dto.RoofStatus.DirectionEnum.Stacking:
                            return RoofStateEnum.MovingUp;
                        case Dto.RoofStatus.DirectionEnum.Unstacking:
                            return RoofStateEnum.MovingDown;
                    }
                    // Nullable arithmetic makes the difference null if either tilt is null, which
                    // fails both tilt tests and leaves only the stack test. Example: desired tilt
                    // 40 against current 30, with desired stack 2 below current, gives MovingDown;
                    // with equal stacks it gives Opening.
                    if (roofStatus.DesiredPosition.Tilt - roofStatus.CurrentPosition.Tilt > 0.5)
                    {
                        if (roofStatus.DesiredPosition.Stack - roofStatus.CurrentPosition.Stack < -0.5)
                        {
                            return RoofStateEnum.MovingDown;
                        }
                        return RoofStateEnum.Opening;
                    }
                    else if (roofStatus.DesiredPosition.Tilt - roofStatus.CurrentPosition.Tilt < -0.5)
                    {
                        if (roofStatus.DesiredPosition.Stack - roofStatus.CurrentPosition.Stack < -0.5)
                        {
                            return RoofStateEnum.MovingDown;
                        }
                        return RoofStateEnum.Closing;
                    }
                    else if (roofStatus.DesiredPosition.Stack - roofStatus.CurrentPosition.Stack > 0.5)
                    {
                        return RoofStateEnum.MovingUp;
                    }
                    else
                    {
                        // This branch is also reached when no difference exceeds 0.5 or the values
                        // are null, so a roof at target with no direction reports MovingDown.
                        return RoofStateEnum.MovingDown;
                    }
                case Dto.RoofStatus.StateEnum.Buzzing:
                    return RoofStateEnum.Alert;
                case Dto.RoofStatus.StateEnum.Shock:
                    return RoofStateEnum.Shock;
                default:
                    return RoofStateEnum.Unknown;
            }
        }

        private static LightState GetLightStateFromDto(Dto.LightStatus lightStatus)
        {
            // A null Enabled gives Unknown; otherwise the flag picks On or Off.
            if (lightStatus.Enabled != null)
            {
                return lightStatus.Enabled.GetValueOrDefault() ? LightState.On : LightState.Off;
            }
            else
            {
                return LightState.Unknown;
            }
        }
    }
}
