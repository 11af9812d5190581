/*
 * Abstract heater status layer that fixes and seals ComponentType to the text of
 * ComponentType.Heater, leaving Version to subclasses. It adds a nullable enabled flag, a nullable
 * integer value and a manual-override flag. Printing, hashing, equality and copying each run the
 * ComponentStatus part first and then handle these three fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ixdalin.DeviceCommunicator.Dto;

public abstract record HeaterStatus : ComponentStatus
{
    /// <summary>
    /// As with gateways, Version is the member that tells heater status subtypes apart.
    /// </summary>
    private static string ApiDiscriminatorName => "Version";
    
    private static string ApiDiscriminatorValue => $"{Ixdalin.DeviceCommunicator.Dto.ComponentType.Heater}";

    public sealed override string ComponentType
    {
        get => ApiDiscriminatorValue;
    }

    /// <summary>
    /// Nullable, so null is a third state that equality keeps apart from both true and false.
    /// </summary>
    public bool? Enabled { get; set; }
    
    public int? Value { get; set; }
    
    public bool ManualOverride { get; set; }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("HeaterStatus");
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append("Enabled = ");
        // Casting a null Enabled or Value to object gives a null reference, which
        // StringBuilder.Append skips. A missing value therefore prints as nothing after the equals
        // sign.
        builder.Append((object) this.Enabled);
        builder.Append(", Value = ");
        builder.Append((object) this.Value);
        builder.Append(", ManualOverride = ");
        builder.Append(this.ManualOverride.ToString());
        return true;
    }
    
    public override int GetHashCode()
    {
        // Follows the same field order as Equals, and null Enabled or Value hash without throwing.
        return
                    (((base.GetHashCode() * -1521134295 +
                       EqualityComparer<bool?>.Default.GetHashCode(this.Enabled)) * -1521134295 +
                      EqualityComparer<int?>.Default.GetHashCode(this.Value)) * -1521134295 +
                     EqualityComparer<bool>.Default.GetHashCode(this.ManualOverride));
    }

    public virtual bool Equals(HeaterStatus other)
    {
        // The && short-circuit lets the base check reject a null other before its fields are read.
        return (object) this == (object) other || base.Equals((ComponentStatus) other) && EqualityComparer<bool?>.Default.Equals(this.Enabled, other.Enabled) && EqualityComparer<int?>.Default.Equals(this.Value, other.Value) && EqualityComparer<bool>.Default.Equals(this.ManualOverride, other.ManualOverride);
    }

    protected HeaterStatus(HeaterStatus original) : base((ComponentStatus) original) {
        this.Enabled = original.Enabled;
        this.Value = original.Value;
        this.ManualOverride = original.ManualOverride;
    }

    protected HeaterStatus() { }
}
