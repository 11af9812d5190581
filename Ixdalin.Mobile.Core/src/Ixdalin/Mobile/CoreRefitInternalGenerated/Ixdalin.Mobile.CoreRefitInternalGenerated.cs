namespace Ixdalin.Mobile.CoreRefitInternalGenerated
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Instruct the Xamarin.iOS linker (and other tools) not to remove the decorated Type (or Member).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum |
        AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property |
        AttributeTargets.Struct)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ExcludeFromCodeCoverage]
    internal sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// If set to true this instructs all members (methods and fields etc) not to be removed.
        /// </summary>
        public bool AllMembers;

        /// <summary>
        /// If set to true this instructs the decorated Type (or member) not to be removed, but to check any referenced types to see if they can be removed. This is useful if all you want to do is stop your interface methods from being removed but you don't care if the actual interface implementation class is removed.
        /// HOWEVER Be warned, application code can explicitly mention types in IL which are implementations of interface, due to how covariance and contravariance works.
        /// </summary>
        public bool Conditional;
    }
}
