/*
 * Reports on a TraceFinder install from the registry and the process list. GetAppVersion looks
 * under the vendor key in the Wow6432Node view: the first subkey name under the Thermo TraceFinder
 * key becomes the version, and the names of sibling keys starting with "TraceFinder" are joined
 * into a comma list. IsInstalled depends only on that version being non-null, and IsRunning looks
 * for a process with that name.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Brimerel.Agent.InstrumentPlugin.Util;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.PluginInterface.Model;
using Brimerel.Agent.Service.Contracts;

namespace Brimerel.Agent.InstrumentPlugin.ApplicationPlugins.TraceFinder
{
    [IInstrumentPluginAttribute("TraceFinder")]
    public class TraceFinderPlugin : ILayerdAppPlugin
    {
        public string DisplayName { get { return "TraceFinder"; } }

        public bool IsInstalled()
        {
            // GetAppVersion always returns an object, so the result hinges on whether a version
            // subkey name was found. AppDetail plays no part.
            return GetAppVersion()?.Version != null;
        }
               
        /// <summary>
        ///   Get TraceFinder version information from registry
        /// </summary>
        public LayeredAppVersion GetAppVersion()
        {
            LayeredAppVersion layeredAppVersion = new LayeredAppVersion();

            string rootMachineSubKey = @"SOFTWARE\Wow6432Node\Brimerel Fisher Scientific Inc.";
            layeredAppVersion.Version = RegHelper.GetFirstSubKeyName(rootMachineSubKey + @"\Thermo TraceFinder");

            using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(rootMachineSubKey))
            {
                if (rkey != null)
                {
                    foreach (string subkey in rkey.GetSubKeyNames())
                    {
                        if (subkey.StartsWith("TraceFinder", StringComparison.OrdinalIgnoreCase))
                        {
                            // Each match is appended with a trailing comma. AppDetail starts as
                            // null, which concatenation treats as empty, so keys "TraceFinderA"
                            // and "TraceFinderB" build "TraceFinderA,TraceFinderB," before the
                            // trim.
                            layeredAppVersion.AppDetail = layeredAppVersion.AppDetail + subkey + ",";
                        }
                    }
                    // When no subkey matches, AppDetail stays null, and the null-conditional
                    // comparison yields false instead of throwing.
                    if (layeredAppVersion.AppDetail?.EndsWith(",") == true)
                    {
                        layeredAppVersion.AppDetail = layeredAppVersion.AppDetail.TrimEnd(',');
                    }
                }
            }
            return layeredAppVersion;
        }

        /// <summary>
        ///   Check if the TraceFinder app is running
        /// </summary>
        public AppRunState IsRunning()
        {
            AppRunState state = new AppRunState();
            try
            {
                // The name is matched without the ".exe" suffix. If the lookup throws, IsRunning
                // keeps its default and the exception text goes into Message.
                state.IsRunning = Process.GetProcessesByName("TraceFinder").Length > 0;
            }
            catch (Exception ex)
            {
                state.Message = ex.Message;
            }
            return state;
        }

        [ExcludeFromCodeCoverage]
        public string GetProcessingStatus()
        {
            return null;
        }
    }
}
