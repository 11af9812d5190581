/*
 * Middle layer for gateway statuses. It fixes and seals ComponentType to the text of
 * ComponentType.Gateway, leaving Version to versioned subclasses such as GatewayStatus_v1. It adds
 * name, state, online and token-validity fields. Printing, hashing, equality and copying each run
 * the ComponentStatus part first and then cover these four fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ixdalin.DeviceCommunicator.Dto;

public abstract record GatewayStatus : ComponentStatus
{
    /// <summary>
    /// At this level Version, not ComponentType, is the member that tells gateway status subtypes
    /// apart.
    /// </summary>
    private static string ApiDiscriminatorName => "Version";
    
    private static string ApiDiscriminatorValue => $"{Ixdalin.DeviceCommunicator.Dto.ComponentType.Gateway}";

    /// <summary>
    /// Sealed so that no versioned subtype can report another component type, which keeps the first
    /// half of Discriminator fixed.
    /// </summary>
    public sealed override string ComponentType
    {
        get => ApiDiscriminatorValue;
    }

    public string Name { get; set; }
    
    public string State { get; set; }
    
    public bool Online { get; set; }
    
    public bool ValidAuthTokens { get; set; }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("GatewayStatus");
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        // Base output comes first, so the fields print in declaration order from ComponentStatus
        // downward.
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append("Name = ");
        builder.Append((object) Name);
        builder.Append(", State = ");
        builder.Append((object) State);
        builder.Append(", Online = ");
        builder.Append(this.Online.ToString());
        builder.Append(", ValidAuthTokens = ");
        builder.Append(this.ValidAuthTokens.ToString());
        return true;
    }
    
    public override int GetHashCode()
    {
        // Starts from the base hash, which already covers the runtime type, ComponentId and
        // LastChanged. It then folds in the four gateway fields in the same order that Equals
        // checks them.
        return
                    (((base.GetHashCode() * -1521134295 +
                       EqualityComparer<string>.Default.GetHashCode(this.Name)) * -1521134295 +
                      EqualityComparer<string>.Default.GetHashCode(this.State)) * -1521134295 +
                     EqualityComparer<bool>.Default.GetHashCode(this.Online)) * -1521134295 +
                    EqualityComparer<bool>.Default.GetHashCode(this.ValidAuthTokens);
    }

    public virtual bool Equals(GatewayStatus other)
    {
        // A null other makes the base check return false before other.Name is read, because &&
        // short-circuits.
        return (object) this == (object) other || base.Equals((ComponentStatus) other) && EqualityComparer<string>.Default.Equals(this.Name, other.Name) && EqualityComparer<string>.Default.Equals(this.State, other.State) && EqualityComparer<bool>.Default.Equals(this.Online, other.Online) && EqualityComparer<bool>.Default.Equals(this.ValidAuthTokens, other.ValidAuthTokens);
    }

    /// <summary>
    /// Copies the four gateway fields after the base constructor has copied ComponentId and
    /// LastChanged.
    /// </summary>
    protected GatewayStatus(GatewayStatus original) : base((ComponentStatus) original) {
        this.Name = original.Name;
        this.State = original.State;
        this.Online = original.Online;
        this.ValidAuthTokens = original.ValidAuthTokens;
    }

    protected GatewayStatus() { }
}
