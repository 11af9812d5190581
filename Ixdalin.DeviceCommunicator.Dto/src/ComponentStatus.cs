/*
 * Abstract base record for component status messages. Subclasses fix ComponentType and Version,
 * and Discriminator joins the two so each concrete status type carries one combined tag. Printing,
 * hashing, equality and copying are written out as chained virtual members. Each subclass calls
 * into these members and adds only its own fields on top of ComponentId and LastChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Text;
using JsonSubTypes;
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto;

public abstract record ComponentStatus
{
    /// <summary>
    /// Holds "ComponentType", the member that separates component kinds at this level;
    /// GatewayStatus and HeaterStatus hold "Version" for the level below.
    /// </summary>
    private static string ApiDiscriminatorName => "ComponentType";

    [Required]
    public string Discriminator
    {
        // Computed on every read, never stored: ComponentType, then "_v", then Version. For a
        // GatewayStatus_v1 that is the gateway type text followed by "_v1".
        get => $"{ComponentType}_v{Version}";
    }
    
    [Required]
    public abstract string ComponentType { get; }

    [Required]
    public abstract string Version { get; }

    [Required]
    public string ComponentId { get; set; }
    
    public DateTime? LastChanged { get; set; }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("ComponentStatus");
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Checks stack depth first, so deeply nested printing throws
    /// InsufficientExecutionStackException instead of overflowing the stack. Returning true tells
    /// ToString and the overrides to append a separator. A null LastChanged prints as an empty
    /// string.
    /// </summary>
    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("ComponentType = ");
        builder.Append((object) ComponentType);
        builder.Append(", Version = ");
        builder.Append((object) Version);
        builder.Append(", Discriminator = ");
        builder.Append((object) Discriminator);
        builder.Append(", ComponentId = ");
        builder.Append((object) ComponentId);
        builder.Append(", LastChanged = ");
        builder.Append(this.LastChanged.ToString());
        return true;
    }
    
    public override int GetHashCode()
    {
        // ComponentType, Version and Discriminator are left out because EqualityContract, the
        // runtime type, already determines them. The multiplications wrap on overflow under the
        // default unchecked arithmetic.
        return
                    (EqualityComparer<Type>.Default.GetHashCode(this.EqualityContract) *
                         -1521134295 +
                     EqualityComparer<string>.Default.GetHashCode(this.ComponentId)) *
                    -1521134295 +
                    EqualityComparer<DateTime?>.Default.GetHashCode(this.LastChanged);
    }

    public virtual bool Equals(ComponentStatus other)
    {
        // A reference match short-circuits. Otherwise other must be non-null and of the exact same
        // runtime type before ComponentId and LastChanged are compared.
        return (object) this == (object) other || (object) other != null && this.EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(this.ComponentId, other.ComponentId) && EqualityComparer<DateTime?>.Default.Equals(this.LastChanged, other.LastChanged);
    }

    /// <summary>
    /// Copy constructor that with-expressions reach through the subclass chain; it copies only the
    /// two settable base fields, since the rest are computed.
    /// </summary>
    protected ComponentStatus(ComponentStatus original)
    {
        this.ComponentId = original.ComponentId;
        this.LastChanged = original.LastChanged;
    }

    protected ComponentStatus() { }
}
