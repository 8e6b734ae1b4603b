// Stands in for the Brimerel Agent host's service model.
namespace Brimerel.Agent.Service.Model.Util
{
    public enum DeviceDiType
    {
        Tng
    }
}
