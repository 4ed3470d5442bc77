/*
 * Declares a settable plugin loader, starting the termination-condition check, and stopping it.
 */
using IxmeNix.Implementation;
using IxmeNix.Interface;

namespace IxmeNix.Kernel
{
    public interface ISoftwareTerminator
    {
        IUpdatePluginLoader PluginLoader { get; set; }

        void StartCheckTerminationCondition();

        void Stop();
    }
}
