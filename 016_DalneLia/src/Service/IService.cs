namespace DalneLia.Service
{
    public interface IService
    {
        bool IsServiceInstalled(string serviceName);
        bool IsServiceRunning(string serviceName);
    }
}
