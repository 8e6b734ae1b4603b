// Stands in for the Brimerel Agent host's plug-in contract.
using System;

namespace Brimerel.Agent.PluginInterface
{
    [AttributeUsage(AttributeTargets.Class)]
    public class IInstrumentPluginAttribute : Attribute
    {
        public IInstrumentPluginAttribute(params string[] foundationNames)
        {
        }
    }
}
