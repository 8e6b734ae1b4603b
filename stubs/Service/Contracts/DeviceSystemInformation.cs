// Stands in for the Brimerel Agent host's service contract: what a TNG device reports of itself.
namespace Brimerel.Agent.Service.Contracts
{
    public class DeviceSystemInformation
    {
        public string ModelName { get; set; }

        public string SerialNumber { get; set; }
    }
}
