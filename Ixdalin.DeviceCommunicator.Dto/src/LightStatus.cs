namespace Ixdalin.DeviceCommunicator.Dto;

using System = global::System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

public abstract partial record LightStatus : global::Ixdalin.DeviceCommunicator.Dto.ComponentStatus, global::System.IEquatable<global::Ixdalin.DeviceCommunicator.Dto.LightStatus>
{
    /// <summary>
    /// Every field here must also be copied in the copy constructor, compared in Equals, hashed and
    /// printed. A field missed in the copy constructor comes back as its default after a
    /// with-expression.
    /// </summary>
    private bool? _enabled;
    /// <summary>
    /// The setters below store values as given; the ranges in the summaries are not checked by this
    /// type.
    /// </summary>
    private int? _hue;
    private int? _saturation;
    private int? _value;
    private int? _red;
    private int? _green;
    private int? _blue;
    private int? _temperature;
    /// <summary>
    /// Non-nullable, so an unset value reads as false and cannot be told apart from an explicit
    /// false.
    /// </summary>
    private bool _manualOverride;

    /// <summary>
    /// Gets the runtime type of the instance.
    /// </summary>
    protected override global::System.Type EqualityContract => typeof(global::Ixdalin.DeviceCommunicator.Dto.LightStatus);

    /// <summary>
    /// Holds the name of the Version property that each concrete record overrides.
    /// </summary>
    private static string ApiDiscriminatorName { get; } = global::System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "Version");

    /// <summary>
    /// Fully qualified so it names the namespace-level ComponentType rather than this record's
    /// ComponentType property. Formatted once with the invariant culture.
    /// </summary>
    private static string ApiDiscriminatorValue { get; } = global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", global::Ixdalin.DeviceCommunicator.Dto.ComponentType.Light);

    /// <summary>
    /// Identification of the component.
    /// </summary>
    public sealed override string ComponentType => ApiDiscriminatorValue;
    /// <summary>
    /// Gets value value indicating whether the light is on or off.
    /// </summary>
    public bool? Enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            _enabled = value;
        }
    }

    /// <summary>
    /// Gets hue value of the light bulb, range goes from 0 to 360.
    /// </summary>
    public int? Hue
    {
        get
        {
            return _hue;
        }
        set
        {
            _hue = value;
        }
    }

    /// <summary>
    /// Gets saturation value of the light bulb, range goes from 0 to 100.
    /// </summary>
    public int? Saturation
    {
        get
        {
            return _saturation;
        }
        set
        {
            _saturation = value;
        }
    }

    /// <summary>
    /// Gets value value of the light bulb, range goes from 0 to 255.
    /// </summary>
    public int? Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
        }
    }

    /// <summary>
    /// Gets red value of the light bulb, range goes from 0 to 255.
    /// </summary>
    public int? Red
    {
        get
        {
            return _red;
        }
        set
        {
            _red = value;
        }
    }

    /// <summary>
    /// Gets green value of the light bulb, range goes from 0 to 255.
    /// </summary>
    public int? Green
    {
        get
        {
            return _green;
        }
        set
        {
            _green = value;
        }
    }

    /// <summary>
    /// Gets blue value of the light bulb, range goes from 0 to 255.
    /// </summary>
    public int? Blue
    {
        get
        {
            return _blue;
        }
        set
        {
            _blue = value;
        }
    }

    /// <summary>
    /// Gets color temperature value of the light bulb, in Kelvin.
    /// </summary>
    public int? Temperature
    {
        get
        {
            return _temperature;
        }
        set
        {
            _temperature = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the light state was manually overridden; component will not respond to scheduled events.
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
        // Gives text such as "LightStatus { ..., Enabled = True, Hue = , ..., ManualOverride =
        // False }".
        var output = new global::System.Text.StringBuilder();
        output.Append("LightStatus");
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
        // The separator is written only if the base listed members, so no leading comma appears
        // when it listed none.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
    
        builder.Append("Enabled = ");
        // Nullable ToString yields an empty string for null, so an unset value prints as "Hue =
        // ,". Booleans print as True or False.
        builder.Append(this.Enabled.ToString());
        builder.Append(", Hue = ");
        builder.Append(this.Hue.ToString());
        builder.Append(", Saturation = ");
        builder.Append(this.Saturation.ToString());
        builder.Append(", Value = ");
        builder.Append(this.Value.ToString());
        builder.Append(", Red = ");
        builder.Append(this.Red.ToString());
        builder.Append(", Green = ");
        builder.Append(this.Green.ToString());
        builder.Append(", Blue = ");
        builder.Append(this.Blue.ToString());
        builder.Append(", Temperature = ");
        builder.Append(this.Temperature.ToString());
        builder.Append(", ManualOverride = ");
        builder.Append(this.ManualOverride.ToString());
        // Always true, so ToString always adds the space before the closing brace.
        return true;
    }

    /// <summary>
    /// Returns the hash code of the instance.
    /// </summary>
    public override int GetHashCode()
    {
        // Seeds from the base hash. Each step multiplies by -1521134295 and adds the member hash:
        // a seed of 1 and a member hash of 0 give -1521134295.
        int hash = base.GetHashCode();
        // Overflow wraps instead of throwing, which the repeated multiply relies on.
        unchecked
        {
            // Reads the properties, which return the same fields Equals compares, so equal
            // instances hash alike.
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<bool?>.Default.GetHashCode(this.Enabled);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<int?>.Default.GetHashCode(this.Hue);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<int?>.Default.GetHashCode(this.Saturation);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<int?>.Default.GetHashCode(this.Value);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<int?>.Default.GetHashCode(this.Red);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<int?>.Default.GetHashCode(this.Green);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<int?>.Default.GetHashCode(this.Blue);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<int?>.Default.GetHashCode(this.Temperature);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.ManualOverride);
            return hash;
        }
    }

    /// <summary>
    /// Indicates whether objects are the same.
    /// </summary>
    public virtual bool Equals(global::Ixdalin.DeviceCommunicator.Dto.LightStatus? other)
    {
        // && binds tighter than ||, so the field checks run only after base.Equals succeeds. A
        // reference match skips them entirely.
        return (object) this == (object) other || base.Equals((global::Ixdalin.DeviceCommunicator.Dto.ComponentStatus?) other)
            && System.Collections.Generic.EqualityComparer<bool?>.Default.Equals(this._enabled, other._enabled)
            && System.Collections.Generic.EqualityComparer<int?>.Default.Equals(this._hue, other._hue)
            && System.Collections.Generic.EqualityComparer<int?>.Default.Equals(this._saturation, other._saturation)
            && System.Collections.Generic.EqualityComparer<int?>.Default.Equals(this._value, other._value)
            && System.Collections.Generic.EqualityComparer<int?>.Default.Equals(this._red, other._red)
            && System.Collections.Generic.EqualityComparer<int?>.Default.Equals(this._green, other._green)
            && System.Collections.Generic.EqualityComparer<int?>.Default.Equals(this._blue, other._blue)
            && System.Collections.Generic.EqualityComparer<int?>.Default.Equals(this._temperature, other._temperature)
            && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this._manualOverride, other._manualOverride);
    }

    /// <summary>
    /// Copy constructor of type, used to implement with-expressions.
    /// </summary>
    protected LightStatus(global::Ixdalin.DeviceCommunicator.Dto.LightStatus original)
        : base(original)
    {
        // All fields are value types, so the copy is fully independent of the original.
        _enabled = original._enabled;
        _hue = original._hue;
        _saturation = original._saturation;
        _value = original._value;
        _red = original._red;
        _green = original._green;
        _blue = original._blue;
        _temperature = original._temperature;
        _manualOverride = original._manualOverride;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="global::Ixdalin.DeviceCommunicator.Dto.LightStatus"/> class.
    /// </summary>
    protected LightStatus()
        : base()
    {
    }
}
