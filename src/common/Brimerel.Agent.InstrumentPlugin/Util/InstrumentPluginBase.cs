/*
 * Shared base for instrument plugins. Each subclass fills PluginBaseName with one or more
 * instrument names and may replace the registry value name. The base then reads a driver version
 * from the local-machine devices key for the first of those names that holds the value.
 * IsInstalled, InstrumentVersion and the default RequestInstrumentSystemInfo repeat that lookup on
 * every access, so subclass constructors must add their names before any of these is read. The
 * other virtual members return empty defaults for subclasses to override: null tune info, no
 * capabilities and empty bundle paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.PluginInterface.Model;


namespace Brimerel.Agent.InstrumentPlugin.Util
{
    public class InstrumentPluginBase
    {
        protected InstrumentPluginBase()
        {
            // Default value name read under each device key; subclass constructors may replace it
            // before any version lookup.
            _buildNumberRegistryKeyValueName = "Version";
        }

        public bool IsStarted { get; set; }

        protected IPluginServices _pluginServices;


        protected List<InstrumentPluginName> _pluginBaseName;
        protected string _buildNumberRegistryKeyValueName;

        public List<InstrumentPluginName> PluginBaseName
        {
            get
            {
                // Created lazily so subclass constructors can call Add on it straight away; the
                // getter never returns null.
                if (_pluginBaseName == null)
                {
                    _pluginBaseName = new List<InstrumentPluginName>();
                }

                return _pluginBaseName;
            }
        }

        public string BuildNumberRegistryKeyValueName => _buildNumberRegistryKeyValueName;

        /// <summary>
        /// Throws when no names are registered, when the value name is blank, or when a name
        /// reached in the loop has a blank instrument name. Otherwise it returns the first non-null
        /// value in list order, or null if no key has it. Example: with names A then B, where only
        /// B's key holds the value, A yields null and B's value is returned.
        /// </summary>
        protected virtual string GetDriverVersionFromRegistry()
        {
            string version = null;

            if (PluginBaseName.Count == 0)
            {
                throw new Exception("No Installed Instruments available ");
            }

            if (string.IsNullOrWhiteSpace(BuildNumberRegistryKeyValueName))
            {
                throw new Exception("BuildNumberRegistryKeyValueName is not set");
            }

            foreach (var pluginBaseName in PluginBaseName)
            {
                if (string.IsNullOrWhiteSpace(pluginBaseName.FoundationInstrumentName))
                {
                    throw new Exception("FoundationInstrumentName is not set");
                }

                version = RegHelper.GetRegKeyValue(@"SOFTWARE\Wow6432Node\Daltelix\XCalibur\Devices\" + pluginBaseName.FoundationInstrumentName, BuildNumberRegistryKeyValueName);

                if (version != null)
                {
                    break;
                }
            }

            return version;
        }

        /// <summary>
        /// Both properties repeat the registry read on every access and pass on its exceptions, for
        /// example when no names are registered.
        /// </summary>
        public bool IsInstalled => GetDriverVersionFromRegistry() != null;

        public string InstrumentVersion => GetDriverVersionFromRegistry();

        public virtual void Startup(IPluginServices services)
        {
            _pluginServices = services;
        }

        [ExcludeFromCodeCoverage]
        public virtual void Shutdown() { }

        /// <summary>
        /// The requested name is ignored; only the driver version from the base lookup is filled
        /// in.
        /// </summary>
        public virtual InstrumentSystemInfo RequestInstrumentSystemInfo(string foundationName = null)
        {
            return new InstrumentSystemInfo
            {
                DriverVersion = GetDriverVersionFromRegistry(), SerialNumber = null,
            };
        }

        public virtual TuneInfo GetTuneInfo()
        {
            return null;
        }

        public virtual string FetchSignature()
        {
            return null;
        }

        public virtual PluginCapabilities Capabilities()
        {
            return PluginCapabilities.None;
        }

        public virtual InstrumentServiceBundleData GetDataForServiceBundle()
        {
            return new InstrumentServiceBundleData()
            {
                LogsZipPath = string.Empty, CalibrationReportPath = string.Empty,
            };
        }
    }
}
