/*
 * Builds system info for a simulated instrument, taking the driver version from the registry and
 * setting firmware to "n/a" and the serial number to null.
 */
using System;
using Microsoft.Win32;
using Brimerel.Agent.PluginInterface;

namespace Brimerel.Agent.InstrumentPlugin.SimulationMS
{
    public class MSSimulatorLogic
    {
        public InstrumentSystemInfo GetSimulationMSMetadata()
        {
            return new InstrumentSystemInfo
            {
                DriverVersion = GetSimulatorVersionFromRegistry(),
                FirmwareVersion = "n/a",
                SerialNumber = null 
            };
        }

        /// <summary>
        /// Visits every subkey under the installed-version key and keeps the second space-separated
        /// word of its Description. The last subkey visited wins, and null is returned when the key
        /// is missing or has no subkeys. Example: a Description of "Alpha Beta Gamma" yields
        /// "Beta".
        /// </summary>
        public string GetSimulatorVersionFromRegistry()
        {
            string driverVersion = null;
            string regKeyPath = @"Software\Wow6432Node\Daltelix\XCalibur\Installed Version Info\SimulationMS";
            using (var hklm = Registry.LocalMachine.OpenSubKey(regKeyPath))
            {
                if (hklm != null)
                {
                    var subKeyNames = hklm.GetSubKeyNames();
                    foreach (var subKeyName in subKeyNames)
                    {
                        using (var subKey = hklm.OpenSubKey(subKeyName))
                        {
                            if (subKey != null)
                            {
                                // Requires a Description of at least two words; otherwise the
                                // exception reaches the caller.
                                driverVersion = subKey.GetValue("Description").ToString().Split(' ')[1];
                            }
                        }
                    }
                }
            }
            return driverVersion;
        }
    }
}
