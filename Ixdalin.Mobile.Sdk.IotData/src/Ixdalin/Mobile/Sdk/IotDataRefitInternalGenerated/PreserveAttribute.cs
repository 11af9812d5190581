/*
 * Declares an internal, sealed marker attribute for types and members. It holds only two public
 * boolean fields, AllMembers and Conditional, and has no logic of its own. It is hidden from
 * editor completion and excluded from code coverage.
 */
namespace Ixdalin.Mobile.Sdk.IotDataRefitInternalGenerated
{
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage (global::System.AttributeTargets.Class | 
        global::System.AttributeTargets.Struct | 
        global::System.AttributeTargets.Enum | 
        global::System.AttributeTargets.Property | 
        global::System.AttributeTargets.Field | 
        global::System.AttributeTargets.Event | 
        global::System.AttributeTargets.Interface | 
        global::System.AttributeTargets.Method | 
        global::System.AttributeTargets.Delegate | 
        global::System.AttributeTargets.Constructor)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    sealed class PreserveAttribute : global::System.Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
