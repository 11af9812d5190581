/*
 * Concrete screen command with no payload of its own. Only its CommandType, the text of
 * ScreenCommandType.Identify, and its runtime type set it apart from the other screen commands.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using JsonSubTypes;

namespace Ixdalin.DeviceCommunicator.Dto;

public record ScreenIdentifyCommand : ScreenCommand
{
    private static string ApiDiscriminatorValue => $"{ScreenCommandType.Identify}";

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
        sb.Append("ScreenIdentifyCommand");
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

    public virtual bool Equals(ScreenIdentifyCommand other)
    {
        // There are no fields to add, so the result is whatever the ScreenCommand check returns
        // for the shared base data.
        return (object) this == (object) other || base.Equals((ScreenCommand) other);
    }

    protected ScreenIdentifyCommand(ScreenIdentifyCommand original) : base((ScreenCommand) original)
    {
        
    }

    public ScreenIdentifyCommand()
    {
        
    }
}
