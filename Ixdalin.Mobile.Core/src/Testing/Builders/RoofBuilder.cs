using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Testing.Builders
{
    /// <summary>
    /// Builder object for creating mock roofs
    /// </summary>
    public class RoofBuilder : AbstractComponentBuilder<Roof, RoofBuilder>
    {
        /// <summary>
        /// The base constructor has already set id, name, serial, MAC and position. This adds the
        /// roof type.
        /// </summary>
        public RoofBuilder()
        {
            WithComponentType(ComponentType.Roof);
            
        }
        protected override RoofBuilder This => this;
    }
}
