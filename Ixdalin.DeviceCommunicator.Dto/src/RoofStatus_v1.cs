namespace Ixdalin.DeviceCommunicator.Dto;

using System = global::System;
using global::Ixdalin.DeviceCommunicator.Dto;

public partial record RoofStatus_v1 : global::Ixdalin.DeviceCommunicator.Dto.RoofStatus, global::System.IEquatable<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus_v1>
{
    /// <summary>
    /// Gets the runtime type of the instance.
    /// </summary>
    protected override global::System.Type EqualityContract => typeof(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus_v1);

    /// <summary>
    /// Computed once per type with the invariant culture. The Version override below is sealed, so
    /// no derived record can report a different version.
    /// </summary>
    private static string ApiDiscriminatorValue { get; } = global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", "1");

    /// <summary>
    /// Version of the component status.
    /// </summary>
    public sealed override string Version => ApiDiscriminatorValue;
    /// <summary>
    /// Renders the object instance as a <see cref="global::System.String"/>.
    /// </summary>
    public override string ToString()
    {
        // Produces "RoofStatus_v1 { ... }". Because RoofStatus.PrintMembers always returns true,
        // the space before the brace is always written.
        var output = new global::System.Text.StringBuilder();
        output.Append("RoofStatus_v1");
        output.Append(" { ");
        if (PrintMembers(output))
        {
            output.Append(' ');
        }
    
        output.Append('}');
        return output.ToString();
    }

    /// <summary>
    /// Used by ToString to render public properties of a type instance as a <see cref="global::System.String"/>.
    /// </summary>
    protected override bool PrintMembers(global::System.Text.StringBuilder builder)
    {
        // Adds no members, so the listing is the RoofStatus one under the RoofStatus_v1 name.
        return base.PrintMembers(builder);
    }

    /// <summary>
    /// Returns the hash code of the instance.
    /// </summary>
    public override int GetHashCode()
    {
        // No extra fields, so the hash equals the RoofStatus hash for equal values.
        return base.GetHashCode();
    }

    /// <summary>
    /// Indicates whether objects are the same.
    /// </summary>
    public virtual bool Equals(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus_v1? other)
    {
        // The same instance short-circuits to true. Otherwise the cast selects the RoofStatus
        // overload, which compares all fields and nested records.
        return (object) this == (object) other || base.Equals((global::Ixdalin.DeviceCommunicator.Dto.RoofStatus?) other);
    }

    /// <summary>
    /// Copy constructor of type, used to implement with-expressions.
    /// </summary>
    protected RoofStatus_v1(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus_v1 original) : base(original)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="global::Ixdalin.DeviceCommunicator.Dto.RoofStatus_v1"/> class.
    /// </summary>
    public RoofStatus_v1()
        : base()
    {
    }
}
