// Stands in for the Brimerel Agent host's service contract with a TNG device.
using Brimerel.Agent.Service.Model.Util;

namespace Brimerel.Agent.Service.Contracts.DeviceCommunication
{
    public static class DeviceCommunicationType
    {
        public const DeviceDiType DeviceType = DeviceDiType.Tng;
    }
}
