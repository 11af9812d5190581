/*
 * Abstract base for screen commands. It fixes and seals ComponentType to the text of
 * ComponentType.Screen and Version to "1", so every screen command shares one component tag and
 * version. It adds no fields; printing, hashing, equality and copying pass straight to
 * ComponentCommand.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using JsonSubTypes;

namespace Ixdalin.DeviceCommunicator.Dto;

public abstract record ScreenCommand : ComponentCommand
{
    /// <summary>
    /// Names CommandType as the member that tells concrete screen commands apart; each subclass
    /// seals its own value.
    /// </summary>
    private static string ApiDiscriminatorName => "CommandType";

    private static string ApiDiscriminatorValue => $"{Ixdalin.DeviceCommunicator.Dto.ComponentType.Screen}";

    public sealed override string ComponentType
	{
		get => ApiDiscriminatorValue;
	}

    public sealed override string Version
	{
		get => "1";
	}

    public override string ToString()
	{
		var sb = new StringBuilder();
		sb.Append("ScreenCommand");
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

	public virtual bool Equals(ScreenCommand other)
	{
		return (object) this == (object) other || base.Equals((ComponentCommand) other);
	}

	protected ScreenCommand(ScreenCommand original) : base((ComponentCommand) original)
	{
		
	}

	protected ScreenCommand()
	{
		
	}
}
