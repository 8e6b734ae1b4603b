// Stands in for the TNG device that the Brimerel Agent host talks to: answers with the model name and serial number it was given.
using Brimerel.Agent.Service.Contracts;

namespace Brimerel.Agent.Host
{
    public class TngHeartBeat : IDIHeartBeat
    {
        private readonly string _modelName;
        private readonly string _serialNumber;

        public TngHeartBeat(string modelName, string serialNumber)
        {
            _modelName = modelName;
            _serialNumber = serialNumber;
        }

        public DeviceSystemInformation GetDeviceSystemInformation()
        {
            return new DeviceSystemInformation { ModelName = _modelName, SerialNumber = _serialNumber };
        }
    }
}
