/*
 * Component builder for Light preset to ComponentType.Light and ComponentSubType.White; these are
 * set after the base defaults, so a chained With call can still change them.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Testing.Builders
{
    /// <summary>
    /// Builder object for creating mock white Lights
    /// </summary>
    public class WhiteLightBuilder : AbstractComponentBuilder<Light, WhiteLightBuilder>
    {
        public WhiteLightBuilder()
        {
            WithComponentType(ComponentType.Light);
            WithComponentSubType(ComponentSubType.White);
        }
        protected override WhiteLightBuilder This => this;
    }
}
