/*
 * Declares registering an UpdateRequest and unregistering one by product code.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.Notification;

namespace IxmeNix.Interface
{
    public interface IRequestCache
    {
        void Register(UpdateRequest updateRequest);

        void Unregister(string productCode);
    }
}
