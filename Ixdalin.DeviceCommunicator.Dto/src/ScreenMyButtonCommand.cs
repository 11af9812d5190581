using System;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using JsonSubTypes;

namespace Ixdalin.DeviceCommunicator.Dto;

/// <summary>
/// Carries no position of its own, unlike ScreenSetMyButtonCommand. Only the command type tells the
/// two apart.
/// </summary>
public record ScreenMyButtonCommand : ScreenCommand
{
    private static string ApiDiscriminatorValue => $"{ScreenCommandType.MyButton}";

    /// <summary>
    /// Sealed, so this record always reports the MyButton command type.
    /// </summary>
    public sealed override string CommandType
    {
        get =>ApiDiscriminatorValue;
    }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("ScreenMyButtonCommand");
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

    /// <summary>
    /// There are no extra fields, so two instances are equal whenever the base fields match.
    /// </summary>
    public virtual bool Equals(ScreenMyButtonCommand other)
    {
        return (object) this == (object) other || base.Equals((ScreenCommand) other);
    }

    protected ScreenMyButtonCommand(ScreenMyButtonCommand original) : base((ScreenCommand) original)
    {
        
    }

    public ScreenMyButtonCommand()
    {
        
    }
}
