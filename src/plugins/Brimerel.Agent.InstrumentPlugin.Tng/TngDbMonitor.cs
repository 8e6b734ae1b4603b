/*
 * Reads the serial number and software version of an installed instrument from a local SQL Server
 * database through Dapper, using Windows integrated security. StartMonitorAsync only stores the
 * services, and StopMonitor signals an AutoResetEvent shared by all instances.
 * GetInstrumentVersionMetadata opens a new connection on each call and does not throw: errors are
 * reported and an info object with empty fields is returned.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Dapper;
using Brimerel.Agent.PluginInterface;
using Brimerel.Agent.PluginInterface.Model;

namespace Brimerel.Agent.InstrumentPlugin.Tng
{
    [Obsolete("TngDbMonitor shall no longer be used, as we have integrated with TNG APIs with min supported version as 3.1.0")]
    [ExcludeFromCodeCoverage]
    public class TngDbMonitor
    {
        internal const string FusionEventSource = "Fusion";
        public int _pollDelayInSeconds = 20;

        private string _connectionString =
            "Data Source=LOCALHOST\\THERMOSJMSSQLEXP;Initial Catalog=TNGSystem;Integrated Security=true";

        /// <summary>
        /// Static, so it is shared by every instance; Set leaves it signalled until a single wait
        /// consumes it.
        /// </summary>
        private static readonly AutoResetEvent _autoReset = new AutoResetEvent(false);
        private IPluginServices _pluginServices;

        public void StartMonitorAsync(IPluginServices services)
        {
            _pluginServices = services;
        }

        public InstrumentSystemInfo GetInstrumentVersionMetadata()
        {
            var systemInfoToReturnToDeviceState = new InstrumentSystemInfo();

            try
            {
                using (var connection = new SqlConnection(_connectionString))
                {
                    // Only the first row is used when the table holds several; with no rows, every
                    // field of the result stays null.
                    var versionInfo = connection
                        .Query<FusionSystemInfoItem>("SELECT [SerialNumber],[SWVersion] FROM SystemInfo")
                        .FirstOrDefault();
                    if (versionInfo != null)
                    {
                        systemInfoToReturnToDeviceState.DriverVersion = versionInfo.SWVersion;
                        systemInfoToReturnToDeviceState.SerialNumber = versionInfo.SerialNumber;
                        systemInfoToReturnToDeviceState.FirmwareVersion = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Connection and query failures are reported by message only; the caller still
                // receives the empty info object.
                PluginProgressNotifier.Instance.RaiseNotify(FusionEventSource, "GetInstrumentVersionMetadata for TNG error message: " + ex.Message, null);
            }

            return systemInfoToReturnToDeviceState;
        }

        public void StopMonitor()
        {
            _autoReset.Set();
        }
    }
}
