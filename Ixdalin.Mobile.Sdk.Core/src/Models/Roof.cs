/*
 * Roof component with observable blade count, slide position and tilt position. The constructor
 * sets type Roof, which gives the default subtype FlatRoof, and the open/close action.
 */
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Roof : Component
    {
        private double _slidePosition;
        private int _numberOfBlades;
        private double _tiltPosition;

        public Roof()
        {
            ComponentType = ComponentType.Roof;
            ComponentActionType = ComponentActionType.OpenClose;
        }

        public int NumberOfBlades
        {
            get => _numberOfBlades;
            set => SetProperty(ref _numberOfBlades, value);
        }

        public double SlidePosition
        {
            get => _slidePosition;
            set => SetProperty(ref _slidePosition, value);
        }

        public double TiltPosition
        {
            get => _tiltPosition;
            set => SetProperty(ref _tiltPosition, value);
        }

        public override bool IsSameComponent(Component component)
        {
            if (component is Roof roof)
            {
                // Same rule as Light: Id when the other roof has one, otherwise case-insensitive
                // MAC address plus position.
                if (roof.Id != Guid.Empty)
                {
                    return Id == roof.Id;
                }

                return string.Equals(this.MacAddress, roof.MacAddress, StringComparison.OrdinalIgnoreCase) && Position == roof.Position;
            }

            return false;
        }
    }
}
