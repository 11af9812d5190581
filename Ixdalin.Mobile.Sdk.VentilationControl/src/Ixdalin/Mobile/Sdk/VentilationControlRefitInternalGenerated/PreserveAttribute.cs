#pragma warning disable SA1403 // File may only contain a single namespace
namespace Ixdalin.Mobile.Sdk.VentilationControlRefitInternalGenerated
#pragma warning restore SA1403 // File may only contain a single namespace
{
    /// <summary>
    /// These attributes keep the type out of code coverage results and hide it from editor
    /// completion lists.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class |
                                   global::System.AttributeTargets.Constructor |
                                   global::System.AttributeTargets.Delegate |
                                   global::System.AttributeTargets.Enum |
                                   global::System.AttributeTargets.Event |
                                   global::System.AttributeTargets.Field |
                                   global::System.AttributeTargets.Interface |
                                   global::System.AttributeTargets.Method |
                                   global::System.AttributeTargets.Property |
                                   global::System.AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : global::System.Attribute
    {
        // ReSharper disable once UnassignedField.Compiler
        // ReSharper disable once MemberCanBePrivate.Global
        public bool AllMembers;
        // ReSharper disable once UnassignedField.Compiler
        // ReSharper disable once MemberCanBePrivate.Global
        public bool Conditional;
    }
}
