/*
 * Row shape for an activity log record; every field except the numeric ID is a string, including
 * the start and end times.
 */
using System.Diagnostics.CodeAnalysis;

namespace Brimerel.Agent.InstrumentPlugin.Tng
{
    [ExcludeFromCodeCoverage]
    public class FusionActivityLogItem
    {
        public int ActivityLogID { get; set; }
        public string SessionInfoID { get; set; }
        public string ActivityTypeID { get; set; }
        public string StartedOn { get; set; }
        public string EndedOn { get; set; }
        public string Result { get; set; }
        public string ResultID { get; set; }
        public string Comment { get; set; }
    }
}
