namespace Ixdalin.DeviceCommunicator.Dto;

using System = global::System;

public partial record HeaterStatus_v1 : global::Ixdalin.DeviceCommunicator.Dto.HeaterStatus, global::System.IEquatable<global::Ixdalin.DeviceCommunicator.Dto.HeaterStatus_v1>
{
    /// <summary>
    /// Gets the runtime type of the instance.
    /// </summary>
    protected override global::System.Type EqualityContract => typeof(global::Ixdalin.DeviceCommunicator.Dto.HeaterStatus_v1);

    /// <summary>
    /// Computed once per type with the invariant culture, so the text never depends on the thread
    /// culture. The Version override below is sealed, so no derived record can report another
    /// version.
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
        // Produces "HeaterStatus_v1 { ... }". The space before the closing brace is added only
        // when PrintMembers reports that it wrote something.
        var output = new global::System.Text.StringBuilder();
        output.Append("HeaterStatus_v1");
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
        // Adds no members of its own, so the listing is exactly the one HeaterStatus writes.
        return base.PrintMembers(builder);
    }

    /// <summary>
    /// Returns the hash code of the instance.
    /// </summary>
    public override int GetHashCode()
    {
        // No extra fields, so the hash equals the HeaterStatus hash for the same values.
        return base.GetHashCode();
    }

    /// <summary>
    /// Indicates whether objects are the same.
    /// </summary>
    public virtual bool Equals(global::Ixdalin.DeviceCommunicator.Dto.HeaterStatus_v1? other)
    {
        // The same instance short-circuits to true. Otherwise the cast selects the HeaterStatus
        // overload, which holds the field checks.
        return (object) this == (object) other || base.Equals((global::Ixdalin.DeviceCommunicator.Dto.HeaterStatus?) other);
    }

    /// <summary>
    /// Copy constructor of type, used to implement with-expressions.
    /// </summary>
    protected HeaterStatus_v1(global::Ixdalin.DeviceCommunicator.Dto.HeaterStatus_v1 original) : base(original)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="global::Ixdalin.DeviceCommunicator.Dto.HeaterStatus_v1"/> class.
    /// </summary>
    public HeaterStatus_v1()
        : base()
    {
    }
}
