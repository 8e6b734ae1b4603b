// Stands in for the Brimerel Agent host's plug-in contract.
using System.Collections.Generic;
using Brimerel.Agent.PluginInterface.Model;

namespace Brimerel.Agent.PluginInterface
{
    public interface IInstrumentPlugin
    {
        bool IsInstalled { get; }

        string InstrumentVersion { get; }

        List<InstrumentPluginName> PluginBaseName { get; }

        void Startup(IPluginServices services);

        void Shutdown();

        InstrumentSystemInfo RequestInstrumentSystemInfo(string foundationName);

        TuneInfo GetTuneInfo();

        string FetchSignature();

        PluginCapabilities Capabilities();

        InstrumentServiceBundleData GetDataForServiceBundle();
    }
}
