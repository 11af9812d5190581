/*
 * Declares an internal, sealed marker attribute that carries two boolean flags, has no behaviour
 * of its own, and is left out of code coverage.
 */
using System.Diagnostics.CodeAnalysis;

#pragma warning disable

namespace Ixdalin.Mobile.Sdk.IotData.RefitInternalGenerated
{
    using global::System;

    /// <summary>
    /// AllowMultiple is not set, so it defaults to false and each target can carry this attribute
    /// at most once.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    [ExcludeFromCodeCoverage]
    sealed internal class PreserveAttribute : System.Attribute {
        /// <summary>
        /// Public fields can be set as named arguments, e.g. [Preserve(AllMembers = true)]; both
        /// default to false.
        /// </summary>
        public bool AllMembers;
        public bool Conditional;
    }
}
