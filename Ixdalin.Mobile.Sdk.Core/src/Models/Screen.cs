/*
 * Screen component: the constructor fixes type Screen and open/close action, and identity needs
 * another Screen with the same Id.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Screen : Component
    {
        public Screen()
        {
            ComponentType = ComponentType.Screen;
            ComponentActionType = ComponentActionType.OpenClose;
        }

        public override bool IsSameComponent(Component component)
        {
            return component is Screen && Id == component.Id;
        }
    }
}
