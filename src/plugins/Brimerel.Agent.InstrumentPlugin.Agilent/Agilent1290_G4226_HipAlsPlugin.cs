/*
 * Registers a single plugin for four Agilent 1290 modules. The attribute lists the module names,
 * and the constructor adds a matching name entry for each module to the inherited PluginBaseName
 * list.
 */
using System.Diagnostics.CodeAnalysis;
using Brimerel.Agent.InstrumentPlugin.Util;
using Brimerel.Agent.InstrumentPlugin.Utility;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.Service.Model;

namespace Brimerel.Agent.InstrumentPlugin.Agilent
{
    [IInstrumentPlugin(
        "Agilent1290 G4226 HiP-ALS",
        "Agilent1290 G4220 Bin Pump",
        "Agilent1290 G4212 DAD",
        "Agilent1290 G1316 TCC"
    )]
    public class Agilent1290_G4226_HipAlsPlugin : InstrumentPluginBase, IInstrumentPlugin
    {
        public Agilent1290_G4226_HipAlsPlugin()
        {
            // Each entry uses the same string for FoundationInstrumentName and DisplayName. The
            // four strings match the attribute's names one for one and in the same order.
            PluginBaseName.Add(new PluginInterface.Model.InstrumentPluginName() { FoundationInstrumentName = "Agilent1290 G4226 HiP-ALS", DisplayName = "Agilent1290 G4226 HiP-ALS" });
            PluginBaseName.Add(new PluginInterface.Model.InstrumentPluginName() { FoundationInstrumentName = "Agilent1290 G4220 Bin Pump", DisplayName = "Agilent1290 G4220 Bin Pump" });
            PluginBaseName.Add(new PluginInterface.Model.InstrumentPluginName() { FoundationInstrumentName = "Agilent1290 G4212 DAD", DisplayName = "Agilent1290 G4212 DAD" });
            PluginBaseName.Add(new PluginInterface.Model.InstrumentPluginName() { FoundationInstrumentName = "Agilent1290 G1316 TCC", DisplayName = "Agilent1290 G1316 TCC" });
        }
    }
}
