using IxmeNix.Kernel;

namespace IxmeNix.Interface
{
    /// <summary>
    /// What the service serves on its pipe: args end with the caller's identity and the signature
    /// made by MethodCalledNamedpipedInvoker.Sign.
    /// </summary>
    public interface IServiceInvoker
    {
        string Invoke(ServiceType serviceType, string[] args);
    }
}
