/*
 * Light component with observable intensity, hue and on state. The constructor sets type Light,
 * which also fills the subtype with Lights through Component's check.
 */
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Light : Component
    {
        private uint _intensity;
        private uint _hue;
        private bool _isOn;

        public Light()
        {
            ComponentType = ComponentType.Light;
            ComponentActionType = ComponentActionType.OnOff;
        }

        public uint Intensity
        {
            get => _intensity;
            set => SetProperty(ref _intensity, value);
        }
        public uint Hue
        {
            get => _hue;
            set => SetProperty(ref _hue, value);
        }

        public bool IsOn
        {
            get => _isOn;
            set => SetProperty(ref _isOn, value);
        }

        public override bool IsSameComponent(Component component)
        {
            if(component is Light light)
            {
                // Uses Id when the other light has one. An empty Guid falls back to MAC address,
                // compared case-insensitively, plus position, so two lights with the same MAC at
                // positions 1 and 2 are different.
                if (light.Id != Guid.Empty)
                {
                    return Id == light.Id;
                }

                return string.Equals(light.MacAddress, this.MacAddress, StringComparison.OrdinalIgnoreCase) && Position == light.Position;
            }

            return false;
        }
    }
}
