using System.Collections.Generic;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class ProgramResponse.
    /// </summary>
    public class ProgramResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ProgramResponse" /> is enable.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        [JsonProperty(PropertyName = "enable")]
        public bool Enable { get; set; }

        /// <summary>
        /// Gets or sets the monday.
        /// </summary>
        /// <value>The monday.</value>
        [JsonProperty(PropertyName = "monday")]
        public List<ProgramDayParameters> Monday { get; set; }

        /// <summary>
        /// Gets or sets the tuesday.
        /// </summary>
        /// <value>The tuesday.</value>
        [JsonProperty(PropertyName = "tuesday")]
        public List<ProgramDayParameters> Tuesday { get; set; }

        /// <summary>
        /// Gets or sets the wednesday.
        /// </summary>
        /// <value>The wednesday.</value>
        [JsonProperty(PropertyName = "wednesday")]
        public List<ProgramDayParameters> Wednesday { get; set; }

        /// <summary>
        /// Gets or sets the thursday.
        /// </summary>
        /// <value>The thursday.</value>
        [JsonProperty(PropertyName = "thursday")]
        public List<ProgramDayParameters> Thursday { get; set; }

        /// <summary>
        /// Gets or sets the friday.
        /// </summary>
        /// <value>The friday.</value>
        [JsonProperty(PropertyName = "friday")]
        public List<ProgramDayParameters> Friday { get; set; }

        /// <summary>
        /// Gets or sets the saturday.
        /// </summary>
        /// <value>The saturday.</value>
        [JsonProperty(PropertyName = "saturday")]
        public List<ProgramDayParameters> Saturday { get; set; }

        /// <summary>
        /// Gets or sets the sunday.
        /// </summary>
        /// <value>The sunday.</value>
        [JsonProperty(PropertyName = "sunday")]
        public List<ProgramDayParameters> Sunday { get; set; }
    }
}
