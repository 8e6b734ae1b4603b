// Stands in for the Brimerel Agent host's plug-in contract.
namespace Brimerel.Agent.PluginInterface
{
    public class InstrumentSystemInfo
    {
        public string DriverVersion { get; set; }

        public string FirmwareVersion { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public string ModelName { get; set; }
    }
}
