using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Testing.Builders
{
    /// <summary>
    /// Builder object for creating mock RGB Lights
    /// </summary>
    public class RgbLightBuilder : AbstractComponentBuilder<Light, RgbLightBuilder>
    {
        /// <summary>
        /// Light is also built by WhiteLightBuilder; only the Rgb sub type set here tells them
        /// apart.
        /// </summary>
        public RgbLightBuilder()
        {
            WithComponentType(ComponentType.Light);
            WithComponentSubType(ComponentSubType.Rgb);
        }
        protected override RgbLightBuilder This => this;
    }
}
