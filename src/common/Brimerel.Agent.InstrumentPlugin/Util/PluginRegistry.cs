/*
 * Builds a new list holding one new instance of each of five plugin types on every call, so
 * separate calls never share plugin instances.
 */
using System.Collections.Generic;
using Brimerel.Agent.InstrumentPlugin.Agilent;
using Brimerel.Agent.InstrumentPlugin.Exactive;
using Brimerel.Agent.InstrumentPlugin.Kalia;
using Brimerel.Agent.InstrumentPlugin.LCDevices;
using Brimerel.Agent.InstrumentPlugin.SimulationMS;
using Brimerel.Agent.PluginInterface;

namespace Brimerel.Agent.InstrumentPlugin.Util
{
    public class PluginRegistry
    {
        /// <summary>
        /// Each constructor only registers names and value names, so building the list reads
        /// neither the registry nor the file system.
        /// </summary>
        public static List<IInstrumentPlugin> GetAllRegisteredPlugins()
        {
            var pluginsToLoad = new List<IInstrumentPlugin>
            {
                new QExactivePlugin(),
                new Kalia_Tsq8000Plugin(),
                new MSSimulatorPlugin(),
                new Agilent1290_G4226_HipAlsPlugin(),
                new ProxeonEasyNlcPlugin()
            };

            return pluginsToLoad;
        }
    }
}
