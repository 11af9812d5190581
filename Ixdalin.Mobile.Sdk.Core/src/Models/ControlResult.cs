/*
 * Gathers the per-component outcomes of a control action; the list starts out empty.
 */
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class ControlResult
    {
        public ControlResult()
        {
            Statuses = new List<ControlStatus>();
        }

        public IList<ControlStatus> Statuses { get; set; }
    }
}
