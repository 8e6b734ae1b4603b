// Stands in for the Brimerel Agent host's service contract with a TNG device.
namespace Brimerel.Agent.Service.Contracts.DeviceCommunication
{
    public interface IDeviceCommunicationManager
    {
    }
}
