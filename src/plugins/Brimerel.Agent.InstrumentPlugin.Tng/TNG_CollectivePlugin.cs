/*
 * Plugin for three instrument names that chooses between two sources of system info by the
 * installed software version. When a registry version exists and the name is either the third one
 * or at version 3.1.0 or later, it maps device information from the heartbeat service. Otherwise
 * it uses a TngDbMonitor, which Startup creates only for a missing or older version. IsStarted
 * makes Startup do its setup once, until Shutdown clears the flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Brimerel.Agent.InstrumentPlugin.Util;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.PluginInterface.Mapper;
using Brimerel.Agent.PluginInterface.Model;
using Brimerel.Agent.Service.Contracts;
using Brimerel.Agent.Service.Contracts.DeviceCommunication;
using Brimerel.Agent.Service.Model.Util;

namespace Brimerel.Agent.InstrumentPlugin.Tng
{
    
    [ExcludeFromCodeCoverage]
    [IInstrumentPluginAttribute("TNG-Calcium", "TNG-Hyperion", "TNG-Merkur")]
    public class TNG_CollectivePlugin : InstrumentPluginBase, IInstrumentPlugin
    {
        private TngDbMonitor _tngDbMonitor;
        private readonly IDeviceCommunicationManager _deviceCommunicationManager;
        private readonly IDIHeartBeat _diHeartBeat;
        private const string EventSource = "TNG_CollectivePlugin";
        public TNG_CollectivePlugin(Func<DeviceDiType, IDeviceCommunicationManager> deviceCommunicationFactory, IDIHeartBeat diHeartBeat)
        {
            // The factory is called once, here, with a fixed device type, and the manager it
            // returns is kept for the plugin's lifetime.
            _deviceCommunicationManager = deviceCommunicationFactory(DeviceCommunicationType.DeviceType);
            _diHeartBeat = diHeartBeat;
            PluginBaseName.Add(new InstrumentPluginName { FoundationInstrumentName = "TNG-Calcium", DisplayName= "Fusion" });
            PluginBaseName.Add(new InstrumentPluginName { FoundationInstrumentName = "TNG-Hyperion", DisplayName= "TSQ Endura/Quantiva" });
            PluginBaseName.Add(new InstrumentPluginName { FoundationInstrumentName = "TNG-Merkur", DisplayName="Orbitrap Exploris 480" });
            
        }

        public override void Startup(IPluginServices services)
        {
            base.Startup(services);
            // base.Startup runs first, so the services are stored even when a repeated call
            // returns early here.
            if (IsStarted)
            {
                return;
            }

            // InstrumentVersion reads the registry on each use, up to twice here. Example: "3.0.2"
            // compares below 3.1.0 and starts the database monitor, while "3.1.0" or "3.2" does
            // not. A string that Version cannot parse throws.
            if (InstrumentVersion == null || new Version(InstrumentVersion).CompareTo(new Version("3.1.0")) < 0) 
            {
                _pluginServices = services;

                _tngDbMonitor = new TngDbMonitor();
                _tngDbMonitor.StartMonitorAsync(services);
            }
            IsStarted = true;
        }

        [ExcludeFromCodeCoverage]
        public override void Shutdown()
        {
            // Clearing the monitor lets a later Startup, after IsStarted is reset below, decide
            // again whether to create one.
            if (_tngDbMonitor != null)
            {
                PluginProgressNotifier.Instance.RaiseNotify(TngDbMonitor.FusionEventSource,"Fusion Plugin shutting down");
                _tngDbMonitor.StopMonitor();
                _tngDbMonitor = null;
            }

            IsStarted = false;
        }

        public override InstrumentSystemInfo RequestInstrumentSystemInfo(string foundationName)
        {
            var systemInfo = new InstrumentSystemInfo();
            // foundationName must not be null. For the first two names, support requires a
            // registry version of at least 3.1.0; any other name counts as supported.
            var isTngSupported = foundationName.Equals("TNG-Calcium") || foundationName.Equals("TNG-Hyperion") ? InstrumentVersion != null && new Version(InstrumentVersion).CompareTo(new Version("3.1.0")) >= 0 : true;
            PluginProgressNotifier.Instance.RaiseNotify(EventSource,$"isTngSupported : {isTngSupported}");
            // A registry version is still required, so the third name without one falls through to
            // the monitor path.
            if (InstrumentVersion != null && isTngSupported)
            {
                
                // Device information comes from the heartbeat service rather than the registry,
                // and the mapped result is returned as it is.
                systemInfo = SystemInformationMapper.TNGInfoToSystemInfo(_diHeartBeat.GetDeviceSystemInformation());
                PluginProgressNotifier.Instance.RaiseNotify(EventSource, "Detected info :" + systemInfo?.ModelName + ", SerialNumber :" + systemInfo?.SerialNumber);
                return systemInfo;
            }

            // Reached for unsupported or unversioned installs; without a monitor from Startup, it
            // reports the problem and returns null.
            if (_tngDbMonitor == null)
            {
                const string warn = "_fusionMonitor is null, unable to report instrument metadata";
                PluginProgressNotifier.Instance.RaiseNotify(EventSource, warn,  new Exception(warn));
                return null;
            }

            return _tngDbMonitor.GetInstrumentVersionMetadata();
        }
    }
}
