using DalneLia.UI.Interface.Dialog;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WindowsAppUILibrary.Dialog {

    public static class PrioritizedDialogMessage {
        #region dialog queue related
        private readonly static ILogger _logger = LogManager.GetCurrentClassLogger();
        private static List<QueuedDialogMessage> _dlgMsgQueue = new List<QueuedDialogMessage>();
        private static QueuedDialogMessage _currentQueuedDlg = null;

        private static bool _canDequque = false;

        // event handler injection
        public static event Action<DialogMessage> DequeueDlgQueue;

        /// <summary>
        /// Despite the name, dialogs with USER_REQUEST_DIALOG priority are ignored: the queue
        /// counts as empty when only those are queued or showing.
        /// </summary>
        public static bool IsDialogQueueEmpty {
            get {
                List<QueuedDialogMessage> nonUserRequestDlgs = _dlgMsgQueue.FindAll(
                    delegate (QueuedDialogMessage x) {
                        return x.Priority != DialogPriority.USER_REQUEST_DIALOG;
                    }
                );

                bool isDlgQueueEmpty = true;
                if (nonUserRequestDlgs.Count != 0) {
                    isDlgQueueEmpty = false;
                } else if (_currentQueuedDlg != null &&
                           _currentQueuedDlg.Priority != DialogPriority.USER_REQUEST_DIALOG) {
                    isDlgQueueEmpty = false;
                }

                return isDlgQueueEmpty;
            }
        }
        /// <summary>
        /// origTimeStamp keeps a pushed-back dialog's original place among equal priorities; when
        /// null, the new entry takes its own timestamp.
        /// </summary>
        public static void Enqueue(DialogMessage dlgMsg, bool needDequeue = true, DateTime? origTimeStamp = null) {
            _logger.Trace("[Enqueue] Add Dialog '" + dlgMsg.TitleText + "' into queue.");

            // Construct a new QueuedDialogMessage
            QueuedDialogMessage queuedDlg = new QueuedDialogMessage(dlgMsg, origTimeStamp);

            // Add queued Dialog Message into queue
            _dlgMsgQueue.Add(queuedDlg);
            // First sort via priority, then timestamp
            _dlgMsgQueue = _dlgMsgQueue.OrderByDescending(c => (int)c.Priority)
                                       .ThenBy(c => c.Timestamp)
                                       .ToList();

            #region print log of current queued Dialog Messages
            _logger.Trace("[Enqueue] Current queued Dialog Message: ");
            _logger.Trace("[Enqueue] -----------");
            foreach (QueuedDialogMessage eleDlgQueue in _dlgMsgQueue) {
                string dlgTitle = (string.IsNullOrEmpty(eleDlgQueue.DlgMessage.TitleText)) ?
                                    eleDlgQueue.DlgMessage.Token : eleDlgQueue.DlgMessage.TitleText;
                _logger.Trace(
                    "[Enqueue] " + dlgTitle + " | " +
                    eleDlgQueue.Priority.ToString() + " " + eleDlgQueue.Timestamp.ToString()
                );
            }
            _logger.Trace("[Enqueue] -----------\n");
            #endregion

            // 'needDequeue' is designed for following usages:
            // 1. While the call stack is recursion dequeue -> show dialog -> callback -> dequeue...,
            //    a Dialog could not be added into queue while other Dialog is being popped from queue
            //    and waiting for being shown (This is because current Dialog is just 'added' but not 'popped').
            //    If the added dialog has higher priority than current dequeued Dialog,
            //    the call stack will replace current Dialog by 1 nested recursion Dequeue call.
            //    During the nested call, the added dialog will be popped and shown first before the original
            //    dequeued dialog, so the original dialog need to be pushed back to queue. Instead of
            //    recursion enqueue -> dequeue -> enqueue -> dequeue..., we need to 'push back' original
            //    dialog back to queue in same function instance (fields of popped dialog is saved in a temp variable),
            //    so the dialog after pushed back to queue will not be replaced by recursion behavior, and the
            //    pushed back dialog will be popped for show in the same function instance after _currentQueuedDlg
            //    is reset to null and dequeue function is releases, so any (recursive) operation to
            //    ShowDialogAsync() and OnDialogManuallyClosed() could take effect.
            // 2. The new added dialog may have higher priority than current popped dialog,
            //    this needed to call Dequeue again. Otherwise, _currentQueuedDlg will still be current
            //    popped dialog. Note that _currentQueuedDlg = null while first 'enqueue' operation,
            //    indicated that we shouldn't call Dequeue() based on newly added dialog part. (Just add into queue)
            if (needDequeue) {
                // With nothing showing, the new dialog is popped and shown at once.
                if (_currentQueuedDlg == null) {
                    // If no current Dialog in queue
                    _canDequque = true;
                    PrioritizedDialogMessage.Dequeue();
                    return;
                } else if ((int)_currentQueuedDlg.Priority < (int)queuedDlg.Priority ||
                           (_currentQueuedDlg.Priority == queuedDlg.Priority &&
                            _currentQueuedDlg.Timestamp > queuedDlg.Timestamp)) {
                    // While newly added dialog has higher priority than currently popped Dialog
                    // we can dequeue again to pop the newly added dialog priorly.

                    // add currently popped Dialog back to queue,
                    // and don't dequeue again (let current call stack go first)
                    QueuedDialogMessage originQueuedDlg = _currentQueuedDlg;
                    // Pushed back with needDequeue false so this nested call only re-sorts and
                    // cannot recurse into another dequeue.
                    PrioritizedDialogMessage.Enqueue(
                        originQueuedDlg.DlgMessage, false, originQueuedDlg.Timestamp
                    );

                    // Lets the nested Dequeue pop the higher-priority dialog; the pushed-back one
                    // waits until that dialog closes.
                    _canDequque = true;
                    // call Dequeue again
                    PrioritizedDialogMessage.Dequeue();
                }
            }
        }

        /// <summary>
        /// Does nothing unless a dialog has closed, or an Enqueue has allowed it, since the last
        /// pop; this prevents two dialogs showing at once.
        /// </summary>
        public static void Dequeue() {
            if (_canDequque) {
                Dequeue_Impl();
            }
        }

        /// <summary>
        /// Order: the flag is cleared first so nested calls from the event handler cannot pop
        /// again. Example: with the queue [A(high), B(low)], A is handed out and B stays until A's
        /// button is clicked.
        /// </summary>
        private static void Dequeue_Impl() {
            // reset '_canDequque', since the Dequeue function operation starts
            _canDequque = false;

            // On an empty queue the current dialog stays as it was, null after a close, so the
            // next Enqueue shows immediately.
            if (_dlgMsgQueue.Count > 0) {
                // FIFO, 'pop' front object
                _currentQueuedDlg = _dlgMsgQueue.First();

                string dlgTitle = (string.IsNullOrEmpty(_currentQueuedDlg.DlgMessage.TitleText)) ?
                                    _currentQueuedDlg.DlgMessage.Token : _currentQueuedDlg.DlgMessage.TitleText;
                // The DequeueDlgQueue event is invoked without a null check, so a subscriber must
                // be attached before the first dialog is enqueued.
                _logger.Trace("[Dequeue] Dequeue dialog '" + dlgTitle + "'");

                // inject event handler -------------
                DequeueDlgQueue(_currentQueuedDlg.DlgMessage);
                // ----------------------------------

                // remove front object from queue
                _dlgMsgQueue.RemoveAt(0);
            }
        }

        /// <summary>
        /// Called before the dialog finishes closing; the actual pop waits for ShowDialogAsync to
        /// call Dequeue.
        /// </summary>
        public static void OnDialogManuallyClosed() {
            _currentQueuedDlg = null;
            _canDequque = true;
        }
        #endregion

    }

}
