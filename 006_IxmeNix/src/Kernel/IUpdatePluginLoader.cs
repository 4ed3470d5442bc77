/*
 * Declares a working flag, loading plugin modules and running all plugins.
 */
namespace IxmeNix.Kernel
{
    public interface IUpdatePluginLoader
    {
        bool IsWorkging { get; }

        void ExecuteAllPlugin();

        void LoadPluginModules();
    }
}
