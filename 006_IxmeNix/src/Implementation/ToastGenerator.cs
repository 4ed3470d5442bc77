/*
 * Shows one toast per profile, with content built by the injected factory from the profile and
 * handed to the notifier.
 */
using IxmeNix.Interface;
using IxmeNix.Kernel.Notification;
using IxmeNix.Kernel.WebAPI.V2;
using NLog;

namespace IxmeNix.Implementation
{
    public class ToastGenerator : IToastGenerator
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly ToastContentFactoryBase _contentFactory;
        private readonly IToastNotifier _toastNotifier;

        public ToastGenerator(IToastNotifier toastNotifier, ToastContentFactoryBase contentFactory)
        {
            _contentFactory = contentFactory;
            _toastNotifier = toastNotifier;
        }

        public void Generate(Profile profile)
        {
            // The factory receives the profile wrapped as its only argument, so the content type
            // depends on the factory.
            var content = _contentFactory.GenerateContent(new object[] { profile });
            _toastNotifier.Show(content, null);
            _logger.Trace($"Show {content.GetType()} toast for {profile}");
        }
    }
}
