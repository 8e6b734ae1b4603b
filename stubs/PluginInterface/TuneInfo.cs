// Stands in for the Brimerel Agent host's plug-in contract.
using System;

namespace Brimerel.Agent.PluginInterface
{
    public class TuneInfo
    {
        public DateTime? LastTuneDate { get; set; }

        public string Message { get; set; }
    }
}
