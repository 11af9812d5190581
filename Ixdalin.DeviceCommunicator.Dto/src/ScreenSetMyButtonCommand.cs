/*
 * Screen command that carries a Position value under the text of ScreenCommandType.SetMyButton. It
 * has the same shape as ScreenPositionCommand and is told apart only by CommandType and runtime
 * type. Printing, hashing, equality and copying run the ScreenCommand part first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using JsonSubTypes;

namespace Ixdalin.DeviceCommunicator.Dto;

public record ScreenSetMyButtonCommand : ScreenCommand
{
    /// <summary>
    /// Unchecked double: no range is enforced, and NaN compares equal to NaN through double.Equals.
    /// </summary>
    public double Position { get; set; }

    private static string ApiDiscriminatorValue => $"{ScreenCommandType.SetMyButton}";

    public sealed override string CommandType
    {
        get =>ApiDiscriminatorValue;
    }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("ScreenSetMyButtonCommand");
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
        // Printed with the current culture, so the decimal separator can vary.
        builder.Append(this.Position.ToString());
        return true;
    }
    
    public override int GetHashCode()
    {
        return
                    base.GetHashCode() * -1521134295 +
                    EqualityComparer<double>.Default.GetHashCode(this.Position);
    }

    public virtual bool Equals(ScreenSetMyButtonCommand other)
    {
        // Even with equal Position values, this never equals a ScreenPositionCommand, because the
        // two types are distinct Equals overloads in separate record types.
        return (object) this == (object) other || base.Equals((ScreenCommand) other) && EqualityComparer<double>.Default.Equals(this.Position, other.Position);
    }

    protected ScreenSetMyButtonCommand(ScreenSetMyButtonCommand original) : base((ScreenCommand) original)
    {
        this.Position = original.Position;
    }

    public ScreenSetMyButtonCommand()
    {
        
    }
}
