/*
 * Concrete roof command for an emulator. It carries a Name and an untyped Data payload and fixes
 * CommandType to the text of RoofCommandType.Emulator. Printing, hashing, equality and copying
 * each defer to RoofCommand first and then add Name and Data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text;
using JsonSubTypes;
using Newtonsoft.Json;

namespace Ixdalin.DeviceCommunicator.Dto;

public record RoofEmulatorCommand : RoofCommand
{
    public string Name { get; set; }
    
    /// <summary>
    /// Compared with EqualityComparer&lt;object&gt;.Default, so Data matches only when its runtime
    /// type's Equals agrees. For types that do not override Equals, that means the same instance.
    /// </summary>
    public object Data { get; set; }

    private static string ApiDiscriminatorValue => $"{RoofCommandType.Emulator}";

    public sealed override string CommandType
    {
        get =>ApiDiscriminatorValue;
    }
    
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("RoofEmulatorCommand");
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
        builder.Append("Name = ");
        builder.Append((object) Name);
        builder.Append(", Data = ");
        // A null Data prints as nothing; otherwise its own ToString text appears.
        builder.Append((object) Data);
        return true;
    }
    
    public override int GetHashCode()
    {
        return
                    (base.GetHashCode() * -1521134295 +
                              EqualityComparer<string>.Default.GetHashCode(this.Name)) * -1521134295 + EqualityComparer<object>.Default.GetHashCode(this.Data);
    }

    public virtual bool Equals(RoofEmulatorCommand other)
    {
        return (object) this == (object) other || base.Equals((RoofCommand) other) && EqualityComparer<string>.Default.Equals(this.Name, other.Name) && EqualityComparer<object>.Default.Equals(this.Data, other.Data);
    }

    protected RoofEmulatorCommand(RoofEmulatorCommand original) : base((RoofCommand) original)
    {
        this.Name = original.Name;
        // Copies the reference, so the copy and the original share one payload object.
        this.Data = original.Data;
    }

    public RoofEmulatorCommand()
    {
        
    }
}
