/*
 * Component builder for ComponentGroup that adds Amount to the base defaults; This returns the
 * instance, so inherited With calls keep returning ComponentGroupBuilder.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Testing.Builders
{
    /// <summary>
    /// Builder object for creating mock ComponentGroups
    /// </summary>
    public class ComponentGroupBuilder : AbstractComponentBuilder<ComponentGroup, ComponentGroupBuilder>
    {
        public ComponentGroupBuilder WithAmount(int amount)
        {
            BuilderObject.Amount = amount;
            return this;
        }

        protected override ComponentGroupBuilder This => this;
    }
}
