// Stands in for the Brimerel Agent host's plug-in contract: maps a TNG device's system information.
using Brimerel.Agent.Service.Contracts;

namespace Brimerel.Agent.PluginInterface.Mapper
{
    public static class SystemInformationMapper
    {
        public static InstrumentSystemInfo TNGInfoToSystemInfo(DeviceSystemInformation deviceSystemInformation)
        {
            return new InstrumentSystemInfo
            {
                ModelName = deviceSystemInformation.ModelName,
                SerialNumber = deviceSystemInformation.SerialNumber,
            };
        }
    }
}
