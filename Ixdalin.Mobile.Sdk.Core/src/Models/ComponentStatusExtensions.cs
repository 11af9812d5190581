/*
 * Applies a device status report to its component model. Light reports set hue, intensity and on
 * state, and roof reports set positions, lock and status. Each method throws on a null master and
 * does nothing when master is of another component type.
 */
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public static class ComponentStatusExtensions
    {

        public static void MergeIntoComponent(this LightStatus lightStatus, Component master)
        {
            if (master == null)
            {
                throw new ArgumentNullException(nameof(master));
            }

            if (master is Light light)
            {
                light.Hue = lightStatus.Hue;
                light.Intensity = lightStatus.Intensity;
                // Only LightState.On counts as on; any other state turns the light off.
                light.IsOn = lightStatus.State == LightState.On;
            }
        }

        public static void MergeIntoComponent(this RoofStatus roofStatus, Component master)
        {
            if (master == null)
            {
                throw new ArgumentNullException(nameof(master));
            }

            if (master is Roof roof)
            {
                roof.SlidePosition = roofStatus.CurrentSlidePosition;
                roof.TiltPosition = roofStatus.CurrentTiltPosition;
                roof.IsLocked = roofStatus.IsLocked;
                // Stopped maps to Ready and Error to Error; every other roof state, calibrating
                // and stopping included, counts as Moving.
                roof.Status = roofStatus.State switch
                {
                    RoofStateEnum.Stopped => ComponentStatusEnum.Ready,
                    RoofStateEnum.Error => ComponentStatusEnum.Error,
                    _ => ComponentStatusEnum.Moving
                };
            }
        }
        
    }
}
