/*
 * Immutable pair of a command and the component it targets, fixed by the constructor.
 */
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class ComponentAction
    {
        /// <summary>
        /// The arguments are stored without checks, so a null is kept as given.
        /// </summary>
        public ComponentAction(ComponentCommand command, Component component) 
        {
            Command = command;
            Component = component;
        }

        public ComponentCommand Command { get; }

        public Component Component { get; }
    }
}
