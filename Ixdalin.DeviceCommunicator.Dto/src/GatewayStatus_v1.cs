/*
 * First concrete gateway status. It only fixes Version to "1", so its Discriminator ends in "_v1",
 * and it passes printing, hashing, equality and copying straight through to GatewayStatus.
 */
using System;
using System.Text;

namespace Ixdalin.DeviceCommunicator.Dto;

public record GatewayStatus_v1 : GatewayStatus
{
    private static string ApiDiscriminatorValue => "1";

    /// <summary>
    /// Sealed so the version tag cannot change in a further subtype.
    /// </summary>
    public sealed override string Version
    {
        get => ApiDiscriminatorValue;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("GatewayStatus_v1");
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }
    
    public override int GetHashCode()
    {
        return
            base.GetHashCode();
    }

    public virtual bool Equals(GatewayStatus_v1 other)
    {
        // Adds no fields, so the result is the GatewayStatus check, which also requires the same
        // runtime type.
        return (object) this == (object) other || base.Equals((GatewayStatus) other);
    }

    protected GatewayStatus_v1(GatewayStatus_v1 original) : base((GatewayStatus) original)
    {
        
    }

    public GatewayStatus_v1()
    {
        
    }
}
