namespace Ixdalin.DeviceCommunicator.Dto;

using System = global::System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

public abstract partial record ScreenStatus : global::Ixdalin.DeviceCommunicator.Dto.ComponentStatus, global::System.IEquatable<global::Ixdalin.DeviceCommunicator.Dto.ScreenStatus>
{
    /// <summary>
    /// Every field here must also be copied, compared, hashed and printed. A field missed in the
    /// copy constructor resets to its default in with-expressions.
    /// </summary>
    private double? _position;
    /// <summary>
    /// The setters store values as given. Values outside 0 to 100 per cent are not clamped here.
    /// </summary>
    private double? _presetPosition;
    private global::Ixdalin.DeviceCommunicator.Dto.ScreenState? _state;
    /// <summary>
    /// Locked and ManualOverride are non-nullable, so an unset value reads as false and cannot be
    /// told apart from an explicit false.
    /// </summary>
    private bool _locked;
    private bool _manualOverride;

    /// <summary>
    /// Gets the runtime type of the instance.
    /// </summary>
    protected override global::System.Type EqualityContract => typeof(global::Ixdalin.DeviceCommunicator.Dto.ScreenStatus);

    /// <summary>
    /// Holds the name of the Version property that each concrete record overrides.
    /// </summary>
    private static string ApiDiscriminatorName { get; } = global::System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "Version");

    /// <summary>
    /// Fully qualified so it names the namespace-level ComponentType, not this record's
    /// ComponentType property. Formatted once with the invariant culture.
    /// </summary>
    private static string ApiDiscriminatorValue { get; } = global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", global::Ixdalin.DeviceCommunicator.Dto.ComponentType.Screen);

    /// <summary>
    /// Identification of the component.
    /// </summary>
    public sealed override string ComponentType => ApiDiscriminatorValue;
    /// <summary>
    /// Gets the current screen position, in per cent (0 stand for fully retracted).
    /// </summary>
    public double? Position
    {
        get
        {
            return _position;
        }
        set
        {
            _position = value;
        }
    }

    /// <summary>
    /// Gets preset position, in per cent (0 stand for fully retracted).
    /// </summary>
    public double? PresetPosition
    {
        get
        {
            return _presetPosition;
        }
        set
        {
            _presetPosition = value;
        }
    }

    /// <summary>
    /// Gets the current screen state.
    /// </summary>
    public global::Ixdalin.DeviceCommunicator.Dto.ScreenState? State
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the screen is locked; if yes, it won't respond to its commands.
    /// </summary>
    public bool Locked
    {
        get
        {
            return _locked;
        }
        set
        {
            _locked = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the screen state was manually overridden; component will not respond to scheduled events.
    /// </summary>
    public bool ManualOverride
    {
        get
        {
            return _manualOverride;
        }
        set
        {
            _manualOverride = value;
        }
    }

    /// <summary>
    /// Renders the object instance as a <see cref="global::System.String"/>.
    /// </summary>
    public override string ToString()
    {
        var output = new global::System.Text.StringBuilder();
        // Because PrintMembers below always returns true, the space before the closing brace is
        // always written.
        output.Append("ScreenStatus");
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
        // A comma is added only when the base listed members, so no leading separator appears.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
    
        builder.Append("Position = ");
        // Null prints as an empty string. A double formats with the current culture, so 12.5 may
        // appear as "12,5".
        builder.Append(this.Position.ToString());
        builder.Append(", PresetPosition = ");
        builder.Append(this.PresetPosition.ToString());
        builder.Append(", State = ");
        // Prints the enum member name; null prints as empty.
        builder.Append(this.State.ToString());
        builder.Append(", Locked = ");
        builder.Append(this.Locked.ToString());
        builder.Append(", ManualOverride = ");
        builder.Append(this.ManualOverride.ToString());
        return true;
    }

    /// <summary>
    /// Returns the hash code of the instance.
    /// </summary>
    public override int GetHashCode()
    {
        // Seeds from the base hash. Each member is folded in by multiplying by -1521134295 and
        // adding its hash, with wrapping on overflow.
        int hash = base.GetHashCode();
        unchecked
        {
            // Reads the properties, which return the same fields Equals compares, so equal
            // instances hash alike.
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<double?>.Default.GetHashCode(this.Position);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<double?>.Default.GetHashCode(this.PresetPosition);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.ScreenState?>.Default.GetHashCode(this.State);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.Locked);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.ManualOverride);
            return hash;
        }
    }

    /// <summary>
    /// Indicates whether objects are the same.
    /// </summary>
    public virtual bool Equals(global::Ixdalin.DeviceCommunicator.Dto.ScreenStatus? other)
    {
        // Field checks run only after base.Equals succeeds. The double? comparer treats NaN as
        // equal to NaN.
        return (object) this == (object) other || base.Equals((global::Ixdalin.DeviceCommunicator.Dto.ComponentStatus?) other)
            && System.Collections.Generic.EqualityComparer<double?>.Default.Equals(this._position, other._position)
            && System.Collections.Generic.EqualityComparer<double?>.Default.Equals(this._presetPosition, other._presetPosition)
            && System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.ScreenState?>.Default.Equals(this._state, other._state)
            && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this._locked, other._locked)
            && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this._manualOverride, other._manualOverride);
    }

    /// <summary>
    /// Copy constructor of type, used to implement with-expressions.
    /// </summary>
    protected ScreenStatus(global::Ixdalin.DeviceCommunicator.Dto.ScreenStatus original)
        : base(original)
    {
        // All fields are value types, so the copy is independent of the original.
        _position = original._position;
        _presetPosition = original._presetPosition;
        _state = original._state;
        _locked = original._locked;
        _manualOverride = original._manualOverride;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="global::Ixdalin.DeviceCommunicator.Dto.ScreenStatus"/> class.
    /// </summary>
    protected ScreenStatus()
        : base()
    {
    }
}
