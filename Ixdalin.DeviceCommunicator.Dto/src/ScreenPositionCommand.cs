/*
 * Screen command that carries a numeric Position, tagged with the text of
 * ScreenCommandType.Position. Printing, hashing, equality and copying each run the ScreenCommand
 * part first and then handle Position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using JsonSubTypes;

namespace Ixdalin.DeviceCommunicator.Dto;

public record ScreenPositionCommand : ScreenCommand
{
    /// <summary>
    /// No range is enforced here. Equality goes through double.Equals, so NaN equals NaN, while
    /// values that differ even in the last bit are unequal.
    /// </summary>
    public double Position { get; set; }

    private static string ApiDiscriminatorValue => $"{ScreenCommandType.Position}";

    public sealed override string CommandType
    {
        get =>ApiDiscriminatorValue;
    }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("ScreenPositionCommand");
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
        builder.Append("Position = ");
        // double.ToString uses the current culture, so the decimal separator in the printed text
        // can differ between machines.
        builder.Append(this.Position.ToString());
        return true;
    }
    
    public override int GetHashCode()
    {
        return
                    base.GetHashCode() * -1521134295 +
                    EqualityComparer<double>.Default.GetHashCode(this.Position);
    }

    public virtual bool Equals(ScreenPositionCommand other)
    {
        // Position is compared only after the base check passes, with the same double comparer the
        // hash uses.
        return (object) this == (object) other || base.Equals((ScreenCommand) other) && EqualityComparer<double>.Default.Equals(this.Position, other.Position);
    }

    protected ScreenPositionCommand(ScreenPositionCommand original) : base((ScreenCommand) original)
    {
        this.Position = original.Position;
    }

    public ScreenPositionCommand()
    {
        
    }
}
