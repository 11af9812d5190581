/*
 * Screen command that carries a ScreenDirection, tagged with the text of ScreenCommandType.Move.
 * Printing, hashing, equality and copying each call the ScreenCommand part first and then add
 * Direction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using JsonSubTypes;

namespace Ixdalin.DeviceCommunicator.Dto;

public record ScreenMoveCommand : ScreenCommand
{
    public ScreenDirection Direction { get; set; }

    private static string ApiDiscriminatorValue => $"{ScreenCommandType.Move}";

    public sealed override string CommandType
    {
        get =>ApiDiscriminatorValue;
    }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("ScreenMoveCommand");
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
        builder.Append("Direction = ");
        builder.Append(this.Direction.ToString());
        return true;
    }
    
    public override int GetHashCode()
    {
        // Uses the default comparer for ScreenDirection, the same one Equals uses, so equal
        // commands always hash alike.
        return
                    base.GetHashCode() * -1521134295 +
                    EqualityComparer<ScreenDirection>.Default.GetHashCode(this.Direction);
    }

    public virtual bool Equals(ScreenMoveCommand other)
    {
        // Direction is compared only after the base check passes; && stops early otherwise.
        return (object) this == (object) other || base.Equals((ScreenCommand) other) && EqualityComparer<ScreenDirection>.Default.Equals(this.Direction, other.Direction);
    }

    protected ScreenMoveCommand(ScreenMoveCommand original) : base((ScreenCommand) original)
    {
        this.Direction = original.Direction;
    }

    public ScreenMoveCommand()
    {
        
    }
}
