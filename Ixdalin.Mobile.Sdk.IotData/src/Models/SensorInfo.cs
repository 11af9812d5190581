using Ixdalin.Mobile.Sdk.Core.Models;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    /// <summary>
    /// Scale of one sensor for a graph: its axis range, unit and the coloured bands along it.
    /// </summary>
    public class SensorInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public float Ymin { get; set; }
        public float Ymax { get; set; }
        public SensorType Type { get; set; }
        public List<SensorInfoStep> SensorInfoSteps { get; set; }
    }
}
