/*
 * Screen command that carries a single Enable flag, tagged with the text of
 * ScreenCommandType.Lock. Printing, hashing, equality and copying each run the ScreenCommand part
 * first and then handle Enable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using JsonSubTypes;

namespace Ixdalin.DeviceCommunicator.Dto;

public record ScreenLockCommand : ScreenCommand
{
    /// <summary>
    /// A plain bool, so an unset value is false and cannot be told apart from an explicit false.
    /// </summary>
    public bool Enable { get; set; }

    private static string ApiDiscriminatorValue => $"{ScreenCommandType.Lock}";

    public sealed override string CommandType
    {
        get =>ApiDiscriminatorValue;
    }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("ScreenLockCommand");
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
        builder.Append("Enable = ");
        // bool.ToString writes "True" or "False".
        builder.Append(this.Enable.ToString());
        return true;
    }
    
    public override int GetHashCode()
    {
        return
                    base.GetHashCode() * -1521134295 +
                    EqualityComparer<bool>.Default.GetHashCode(this.Enable);
    }

    public virtual bool Equals(ScreenLockCommand other)
    {
        // Enable is compared only after the base check passes; && stops early when the base
        // rejects other.
        return (object) this == (object) other || base.Equals((ScreenCommand) other) && EqualityComparer<bool>.Default.Equals(this.Enable, other.Enable);
    }

    protected ScreenLockCommand(ScreenLockCommand original) : base((ScreenCommand) original)
    {
        this.Enable = original.Enable;
    }

    public ScreenLockCommand()
    {
        
    }
}
