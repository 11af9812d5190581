/*
 * Describes commands for device components as a record hierarchy. A per-component abstract record
 * fixes ComponentType and Version, and a leaf record fixes CommandType and adds that command's
 * parameters. The base record joins the three into Discriminator. Every command also names its
 * target through ComponentId and may set Force.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public abstract record ComponentCommand
    {
        [Required]
        public abstract string ComponentType { get; }
        [Required]
        public abstract string CommandType { get; }
        [Required]
        public abstract string Version { get; }

        private static string ApiDiscriminatorName => "ComponentType";

        [Required]
        public string Discriminator => $"{ComponentType}_{CommandType}_v{Version}";

        [Required]
        public string ComponentId { get; set; }

        public bool Force { get; set; } = false;
    }

    public abstract record HealthboxCommand : ComponentCommand
    {
        private static string ApiDiscriminatorName => "CommandType";
        /// <summary>
        /// Qualified with the namespace because inside this record the plain name ComponentType
        /// resolves to the inherited property, not the type.
        /// </summary>
        private static string ApiDiscriminatorValue => $"{Ixdalin.DeviceCommunicator.Dto.ComponentType.Healthbox}";

        /// <summary>
        /// Sealed, so no Healthbox command can change the component type or version; every one
        /// reports version "1".
        /// </summary>
        public sealed override string ComponentType => ApiDiscriminatorValue;
        public sealed override string Version => "1";
    }

    public record HealthboxBoostCommand : HealthboxCommand
    {
        private static string ApiDiscriminatorValue => $"{HealthboxCommandType.Boost}";

        public sealed override string CommandType => ApiDiscriminatorValue;

        public bool Enable { get; set; } = false;
        public int Level { get; set; } = 100;
        public int Timeout { get; set; } = 0;
        public int RoomId { get; set; } = 0;
    }

    public record HealthboxMultiBoostCommand : HealthboxCommand
    {
        private static string ApiDiscriminatorValue => $"{HealthboxCommandType.MultiBoost}";

        public sealed override string CommandType => ApiDiscriminatorValue;

        /// <summary>
        /// No initializer, so Data is null until set; each Boost carries the same fields and
        /// defaults as HealthboxBoostCommand.
        /// </summary>
        public List<Boost> Data { get; set; }

        public record Boost
        {
            public bool Enable { get; set; } = false;
            public int Level { get; set; } = 100;
            public int Timeout { get; set; } = 0;
            public int RoomId { get; set; } = 0;
        }
    }

    public abstract record HeaterCommand : ComponentCommand
    {
        private static string ApiDiscriminatorName => "CommandType";
        private static string ApiDiscriminatorValue => $"{Ixdalin.DeviceCommunicator.Dto.ComponentType.Heater}";

        public sealed override string ComponentType => ApiDiscriminatorValue;
        public sealed override string Version => "1";
    }

    public record HeaterSwitchCommand : HeaterCommand
    {
        private static string ApiDiscriminatorValue => $"{HeaterCommandType.Switch}";

        public sealed override string CommandType => ApiDiscriminatorValue;

        public bool Enable { get; set; } = false;
    }
    public record HeaterDimCommand : HeaterCommand
    {
        private static string ApiDiscriminatorValue => $"{HeaterCommandType.Dim}";

        public sealed override string CommandType => ApiDiscriminatorValue;

        public int Value { get; set; } = 0;
    }
}
