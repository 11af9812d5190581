/*
 * Holds per-command results: each entry pairs a Success flag, true by default, with the command it
 * answers, which may be null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ixdalin.DeviceCommunicator.Dto
{
    public record ComponentCommandsResponse
    {
        public List<ResponseData> Responses { get; set; }

        public record ResponseData
        {
            public bool Success { get; set; } = true;
            public ComponentCommand? Command { get; set; }
        }
    }
}
