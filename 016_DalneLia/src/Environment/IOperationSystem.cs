/*
 * Restart and power-off of the machine; WindowsOperator implements it with shutdown.exe.
 */
namespace DalneLia.Environment
{
    public interface IOperationSystem
    {
        void Reboot();
        void ShutDown();
    }
}
