/*
 * Heater component: the constructor fixes type Heater and on/off action, and identity needs
 * another Heater with the same Id.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Heater : Component
    {
        public Heater()
        {
            ComponentType = ComponentType.Heater;
            ComponentActionType = ComponentActionType.OnOff;
        }

        public override bool IsSameComponent(Component component)
        {
            return component is Heater && Id == component.Id;
        }
    }
}
