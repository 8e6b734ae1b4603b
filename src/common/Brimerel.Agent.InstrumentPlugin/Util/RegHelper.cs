/*
 * Reads from the local-machine registry hive, opening a key for a single lookup and disposing it
 * before returning; both helpers return null instead of throwing when the key is missing.
 */
using System.Linq;
using Microsoft.Win32;

namespace Brimerel.Agent.InstrumentPlugin.Util
{
    public static class RegHelper
    {
        /// <summary>
        /// Returns null when the key or the value is absent; a present value of any type is
        /// converted with ToString.
        /// </summary>
        public static string GetRegKeyValue(string keyPath, string valueName)
        {
            string value = null;
            using (var hklm = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                if (hklm != null)
                {
                    value = hklm.GetValue(valueName)?.ToString();
                }
            }

            return value;
        }

        /// <summary>
        /// Returns the first name in the order the registry lists subkeys, or null when the key is
        /// missing or has no subkeys.
        /// </summary>
        public static string GetFirstSubKeyName(string keyPath)
        {
            string firstSubKeyName = null;
            using (var hklm = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                if (hklm != null)
                {
                    firstSubKeyName = hklm.GetSubKeyNames().FirstOrDefault();
                }
            }

            return firstSubKeyName;
        }
    }
}
