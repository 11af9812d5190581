namespace Ixdalin.DeviceCommunicator.Dto;

using System = global::System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

public abstract partial record RoofStatus : global::Ixdalin.DeviceCommunicator.Dto.ComponentStatus, global::System.IEquatable<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus>
{
    /// <summary>
    /// Every field here must also be copied, compared, hashed and printed. A field missed in the
    /// copy constructor resets to its default in with-expressions.
    /// </summary>
    private bool _locked;
    private global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.StateEnum? _state;
    private global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.DirectionEnum? _direction;
    private double? _maxTiltPosition;
    /// <summary>
    /// Position and RainSensorStatus are reference types, so a with-expression copy shares these
    /// nested instances with the original.
    /// </summary>
    private global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position _currentPosition;
    private global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position _desiredPosition;
    private global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus _rainSensor;
    /// <summary>
    /// Nullable, unlike ManualOverride on the light and screen records, so "not set" stays null
    /// instead of reading as false.
    /// </summary>
    private bool? _manualOverride;

    /// <summary>
    /// Gets the runtime type of the instance.
    /// </summary>
    protected override global::System.Type EqualityContract => typeof(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus);

    /// <summary>
    /// Holds the name of the Version property that each concrete record overrides.
    /// </summary>
    private static string ApiDiscriminatorName { get; } = global::System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "Version");

    /// <summary>
    /// Fully qualified so it names the namespace-level ComponentType and not this record's
    /// ComponentType property. Formatted once with the invariant culture.
    /// </summary>
    private static string ApiDiscriminatorValue { get; } = global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0}", global::Ixdalin.DeviceCommunicator.Dto.ComponentType.Roof);

    /// <summary>
    /// Identification of the component.
    /// </summary>
    public sealed override string ComponentType => ApiDiscriminatorValue;
    /// <summary>
    /// Gets a value indicating whether the motors are locked; if yes, they won't respond to their commands; read-only.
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
    /// Gets the current state of the motor.
    /// </summary>
    public global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.StateEnum? State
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
    /// Gets the current direction of motions of blades and roof; read-only.
    /// </summary>
    public global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.DirectionEnum? Direction
    {
        get
        {
            return _direction;
        }
        set
        {
            _direction = value;
        }
    }

    /// <summary>
    /// Gets maximum possible tilt position; read-only.
    /// </summary>
    public double? MaxTiltPosition
    {
        get
        {
            return _maxTiltPosition;
        }
        set
        {
            _maxTiltPosition = value;
        }
    }

    /// <summary>
    /// Gets the current position of blades and roof; read-only.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("current_position")]
    public global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position CurrentPosition
    {
        // The wire name comes from the attribute, so renaming this property leaves the JSON name
        // unchanged.
        get
        {
            return _currentPosition;
        }
        set
        {
            _currentPosition = value;
        }
    }

    /// <summary>
    /// Gets roof stack and blade tilt position received from component; the roof and motor modules will try to move to these coordinates trying to reach the desired position; read-only.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("desired_position")]
    public global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position DesiredPosition
    {
        // Also carries an explicit JSON name; keep it in step with current_position when changing
        // either.
        get
        {
            return _desiredPosition;
        }
        set
        {
            _desiredPosition = value;
        }
    }

    /// <summary>
    /// Gets information about the rain sensor (if installed).
    /// </summary>
    public global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus RainSensor
    {
        get
        {
            return _rainSensor;
        }
        set
        {
            _rainSensor = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the roof state was manually overridden; component will not respond to scheduled events.
    /// </summary>
    public bool? ManualOverride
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
        output.Append("RoofStatus");
        output.Append(" { ");
        // Because PrintMembers below always returns true, the space before the closing brace is
        // always written.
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
        // A comma is added only when the base listed members, so the output never starts with a
        // separator.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
    
        builder.Append("Locked = ");
        builder.Append(this.Locked.ToString());
        builder.Append(", State = ");
        // Enums print their member names, such as TiltOpening, not the EnumMember texts. Null
        // prints as an empty string.
        builder.Append(this.State.ToString());
        builder.Append(", Direction = ");
        builder.Append(this.Direction.ToString());
        builder.Append(", MaxTiltPosition = ");
        // A double formats with the current culture, so 12.5 may print as "12,5". Unlike the
        // discriminator, this text is not invariant.
        builder.Append(this.MaxTiltPosition.ToString());
        builder.Append(", CurrentPosition = ");
        // Appended as an object: a non-null Position renders through its own ToString, while null
        // adds nothing after "CurrentPosition = ".
        builder.Append(this.CurrentPosition);
        builder.Append(", DesiredPosition = ");
        builder.Append(this.DesiredPosition);
        builder.Append(", RainSensor = ");
        builder.Append(this.RainSensor);
        builder.Append(", ManualOverride = ");
        builder.Append(this.ManualOverride.ToString());
        return true;
    }

    /// <summary>
    /// Returns the hash code of the instance.
    /// </summary>
    public override int GetHashCode()
    {
        // Seeds from the base hash, then folds each member in with the wrapping multiply-add.
        int hash = base.GetHashCode();
        unchecked
        {
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.Locked);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.StateEnum?>.Default.GetHashCode(this.State);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.DirectionEnum?>.Default.GetHashCode(this.Direction);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<double?>.Default.GetHashCode(this.MaxTiltPosition);
            // Nested records hash by value, so two distinct Position instances with equal Stack
            // and Tilt contribute the same hash.
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position>.Default.GetHashCode(this.CurrentPosition);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position>.Default.GetHashCode(this.DesiredPosition);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus>.Default.GetHashCode(this.RainSensor);
            hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<bool?>.Default.GetHashCode(this.ManualOverride);
            return hash;
        }
    }

    /// <summary>
    /// Indicates whether objects are the same.
    /// </summary>
    public virtual bool Equals(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus? other)
    {
        // Field checks run only after base.Equals succeeds. The double? comparer treats NaN as
        // equal to NaN, unlike the == operator. Nested records compare by value, not by reference.
        return (object) this == (object) other || base.Equals((global::Ixdalin.DeviceCommunicator.Dto.ComponentStatus?) other)
            && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this._locked, other._locked)
            && System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.StateEnum?>.Default.Equals(this._state, other._state)
            && System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.DirectionEnum?>.Default.Equals(this._direction, other._direction)
            && System.Collections.Generic.EqualityComparer<double?>.Default.Equals(this._maxTiltPosition, other._maxTiltPosition)
            && System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position>.Default.Equals(this._currentPosition, other._currentPosition)
            && System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position>.Default.Equals(this._desiredPosition, other._desiredPosition)
            && System.Collections.Generic.EqualityComparer<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus>.Default.Equals(this._rainSensor, other._rainSensor)
            && System.Collections.Generic.EqualityComparer<bool?>.Default.Equals(this._manualOverride, other._manualOverride);
    }

    /// <summary>
    /// Copy constructor of type, used to implement with-expressions.
    /// </summary>
    protected RoofStatus(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus original)
        : base(original)
    {
        _locked = original._locked;
        _state = original._state;
        _direction = original._direction;
        _maxTiltPosition = original._maxTiltPosition;
        // Copies the reference. After a with-expression both records share this Position, so
        // setting Stack through one changes what the other reports.
        _currentPosition = original._currentPosition;
        _desiredPosition = original._desiredPosition;
        _rainSensor = original._rainSensor;
        _manualOverride = original._manualOverride;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="global::Ixdalin.DeviceCommunicator.Dto.RoofStatus"/> class.
    /// </summary>
    protected RoofStatus()
        : base()
    {
    }

    public partial record Position : global::System.IEquatable<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position>
    {
        /// <summary>
        /// Both are null until set; no range or unit checks are applied.
        /// </summary>
        private double? _stack;
        private double? _tilt;

        /// <summary>
        /// Gets the runtime type of the instance.
        /// </summary>
        protected virtual global::System.Type EqualityContract => typeof(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position);

        /// <summary>
        /// Gets or sets the current stack position.
        /// </summary>
        public double? Stack
        {
            get
            {
                return _stack;
            }
            set
            {
                _stack = value;
            }
        }

        /// <summary>
        /// Gets or sets the current tilt angle.
        /// </summary>
        public double? Tilt
        {
            get
            {
                return _tilt;
            }
            set
            {
                _tilt = value;
            }
        }

        /// <summary>
        /// Renders the object instance as a <see cref="global::System.String"/>.
        /// </summary>
        public override string ToString()
        {
            var output = new global::System.Text.StringBuilder();
            output.Append("Position");
            output.Append(" { ");
            // Gives text such as "Position { Stack = 40, Tilt = }" when Tilt is null.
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
        protected virtual bool PrintMembers(global::System.Text.StringBuilder builder)
        {
            // Throws InsufficientExecutionStackException instead of overflowing the stack when
            // deeply nested records are printed.
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Stack = ");
            builder.Append(this.Stack.ToString());
            builder.Append(", Tilt = ");
            builder.Append(this.Tilt.ToString());
            return true;
        }

        /// <summary>
        /// Returns the hash code of the instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Seeds with the hash of the runtime type, so the type is part of the hash as well as
            // Stack and Tilt.
            int hash = System.Collections.Generic.EqualityComparer<global::System.Type>.Default.GetHashCode(this.EqualityContract);
            unchecked
            {
                hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<double?>.Default.GetHashCode(this._stack);
                hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<double?>.Default.GetHashCode(this._tilt);
                return hash;
            }
        }

        /// <summary>
        /// Indicates whether objects are the same.
        /// </summary>
        public virtual bool Equals(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position? other)
        {
            // Null or a different runtime type gives false before any field is read. The same
            // instance gives true at once.
            return (object) this == (object) other || (object?) other != null
            && this.EqualityContract == other.EqualityContract
            && System.Collections.Generic.EqualityComparer<double?>.Default.Equals(this._stack, other._stack)
            && System.Collections.Generic.EqualityComparer<double?>.Default.Equals(this._tilt, other._tilt);
        }

        /// <summary>
        /// Copy constructor of type, used to implement with-expressions.
        /// </summary>
        protected Position(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position original)
        {
            // Both fields are value types, so the copy is independent.
            _stack = original._stack;
            _tilt = original._tilt;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.Position"/> class.
        /// </summary>
        public Position()
        {
        }
    }

    public partial record RainSensorStatus : global::System.IEquatable<global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus>
    {
        /// <summary>
        /// Both default to false, so a sensor that was never reported reads as not available and
        /// not enabled.
        /// </summary>
        private bool _available;
        private bool _enable;

        /// <summary>
        /// Gets the runtime type of the instance.
        /// </summary>
        protected virtual global::System.Type EqualityContract => typeof(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus);

        /// <summary>
        /// Gets a value indicating whether the rain sensor is available.
        /// </summary>
        public bool Available
        {
            get
            {
                return _available;
            }
            set
            {
                _available = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the rain sensor is enabled.
        /// </summary>
        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
            }
        }

        /// <summary>
        /// Renders the object instance as a <see cref="global::System.String"/>.
        /// </summary>
        public override string ToString()
        {
            var output = new global::System.Text.StringBuilder();
            output.Append("RainSensorStatus");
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
        protected virtual bool PrintMembers(global::System.Text.StringBuilder builder)
        {
            // Throws InsufficientExecutionStackException instead of overflowing the stack on deep
            // nesting.
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Available = ");
            builder.Append(this.Available.ToString());
            builder.Append(", Enable = ");
            builder.Append(this.Enable.ToString());
            return true;
        }

        /// <summary>
        /// Returns the hash code of the instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Seeds with the runtime type hash, then folds in both flags with the wrapping
            // multiply-add.
            int hash = System.Collections.Generic.EqualityComparer<global::System.Type>.Default.GetHashCode(this.EqualityContract);
            unchecked
            {
                hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this._available);
                hash = hash * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this._enable);
                return hash;
            }
        }

        /// <summary>
        /// Indicates whether objects are the same.
        /// </summary>
        public virtual bool Equals(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus? other)
        {
            // Null or a different runtime type gives false. Otherwise both flags must match.
            return (object) this == (object) other || (object?) other != null
            && this.EqualityContract == other.EqualityContract
            && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this._available, other._available)
            && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this._enable, other._enable);
        }

        /// <summary>
        /// Copy constructor of type, used to implement with-expressions.
        /// </summary>
        protected RainSensorStatus(global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus original)
        {
            // Plain value copies; the copy shares nothing with the original.
            _available = original._available;
            _enable = original._enable;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="global::Ixdalin.DeviceCommunicator.Dto.RoofStatus.RainSensorStatus"/> class.
        /// </summary>
        public RainSensorStatus()
        {
        }
    }

    /// <summary>
    /// Numeric values are explicit; keep them fixed, since anything that exchanges this enum as a
    /// number depends on them. Unknown is 0, the default of an unset value.
    /// </summary>
    public enum DirectionEnum
    {
        Unknown = 0,
        Idle = 1,
        Stacking = 2,
        Unstacking = 3,
        /// <summary>
        /// Only these two members carry an EnumMember text, which differs from the member name.
        /// They serialize as these texts only where a converter honours EnumMember.
        /// </summary>
        [EnumMember(Value = "tilting_open")]
        TiltOpening = 4,
        [EnumMember(Value = "tilting_close")]
        TiltClosing = 5,
    }

    /// <summary>
    /// Constructed is 0, so default(StateEnum) reads as Constructed. State itself is nullable, so
    /// an unset state stays null.
    /// </summary>
    public enum StateEnum
    {
        /// <summary>
        /// Every member carries a snake_case text. It is used only when the enum is written as a
        /// string by a converter that honours EnumMember.
        /// </summary>
        [EnumMember(Value = "constructed")]
        Constructed = 0,
        [EnumMember(Value = "updating_margins")]
        UpdatingMargins = 1,
        [EnumMember(Value = "loading_config")]
        LoadingConfig = 2,
        [EnumMember(Value = "configuring")]
        Configuring = 3,
        [EnumMember(Value = "ready_for_homing")]
        ReadyForHoming = 4,
        [EnumMember(Value = "stacking_without_blades")]
        StackingWithoutBlades = 5,
        [EnumMember(Value = "self_testing")]
        SelfTesting = 6,
        [EnumMember(Value = "homing")]
        Homing = 7,
        [EnumMember(Value = "moving")]
        Moving = 8,
        [EnumMember(Value = "ready")]
        Ready = 9,
        [EnumMember(Value = "error")]
        Error = 10,
        [EnumMember(Value = "idle")]
        Idle = 11,
        [EnumMember(Value = "auto_rain_closure")]
        AutoRainClosure = 12,
        [EnumMember(Value = "auto_temperature_closure")]
        AutoTemperatureClosure = 13,
        [EnumMember(Value = "auto_advanced_environment_closure")]
        AutoAdvancedEnvironmentClosure = 14,
        [EnumMember(Value = "auto_in_climate_closure")]
        AutoInClimateClosure = 15,
        [EnumMember(Value = "alert_closure")]
        AlertClosure = 16,
        [EnumMember(Value = "manual_action")]
        ManualAction = 17,
        [EnumMember(Value = "timeout")]
        Timeout = 18,
        [EnumMember(Value = "at_target")]
        AtTarget = 19,
        [EnumMember(Value = "buzzing")]
        Buzzing = 20,
        [EnumMember(Value = "shock")]
        Shock = 21,
    }
}
