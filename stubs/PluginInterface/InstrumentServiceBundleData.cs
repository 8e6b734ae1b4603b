// Stands in for the Brimerel Agent host's plug-in contract.
namespace Brimerel.Agent.PluginInterface
{
    public class InstrumentServiceBundleData
    {
        public string LogsZipPath { get; set; }

        public string CalibrationReportPath { get; set; }
    }
}
