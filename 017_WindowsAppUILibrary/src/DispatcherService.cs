using DalneLia.UI.Interface;
using Microsoft.UI.Dispatching;

namespace WindowsAppUILibrary {

    public class DispatcherService : IDispatcherService {
        /// <summary>
        /// Captured on the thread that constructs this service, so it must be created on the UI
        /// thread; elsewhere it is null and every Dispatch returns false.
        /// </summary>
        private DispatcherQueue _dispatcherQueue = DispatcherQueue.GetForCurrentThread();

        public bool Dispatch(System.Action action) {
            if (_dispatcherQueue == null) {
                // if dispatcherService is null
                // just return false without calling
                // action not being handled
                return false;
            }

            // if dispatcherService isn't null
            // request DispatcherQueue to handle the passed 'action'
            DispatcherQueueHandler handler = new DispatcherQueueHandler(action);
            // TryEnqueue only queues the action and returns false if the queue is shutting down;
            // the action runs later, not inside this call.
            return (_dispatcherQueue != null) ? _dispatcherQueue.TryEnqueue(handler) : false;
        }
    }

}
