/*
 * Row shape that Dapper fills by matching column names to these properties; TngDbMonitor selects
 * only SerialNumber and SWVersion.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Brimerel.Agent.InstrumentPlugin.Tng
{
    [ExcludeFromCodeCoverage]
    public class FusionSystemInfoItem
    {
        public int SystemInfoID { get; set; }
        public string InstModel { get; set; }
        public string SerialNumber { get; set; }
        public string SWVersion { get; set; }
        public string SWBuildNumber { get; set; }
        public DateTime SystemBootedOn { get; set; }
    }
}
