/*
 * Concrete screen command with no payload, tagged with the text of ScreenCommandType.Stop.
 * Printing, hashing, equality and copying all pass straight through to ScreenCommand.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using JsonSubTypes;

namespace Ixdalin.DeviceCommunicator.Dto;

public record ScreenStopCommand : ScreenCommand
{
    private static string ApiDiscriminatorValue => $"{ScreenCommandType.Stop}";

    /// <summary>
    /// Sealed so a further subtype cannot change the tag.
    /// </summary>
    public sealed override string CommandType
    {
        get =>ApiDiscriminatorValue;
    }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("ScreenStopCommand");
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

    public virtual bool Equals(ScreenStopCommand other)
    {
        // There are no fields to add, so the result is the ScreenCommand check on the shared base
        // data.
        return (object) this == (object) other || base.Equals((ScreenCommand) other);
    }

    protected ScreenStopCommand(ScreenStopCommand original) : base((ScreenCommand) original)
    {
        
    }

    public ScreenStopCommand()
    {
        
    }
}
