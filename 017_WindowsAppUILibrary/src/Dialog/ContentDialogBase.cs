using DalneLia.UI.Interface.Dialog;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace WindowsAppUILibrary.Dialog {

    public abstract class ContentDialogBase : ContentDialog {

        #region dialog token names
        /// <summary>
        /// Same token strings as in MessengerDialogService, so listeners registered there receive
        /// these shown/closed messages.
        /// </summary>
        public static string DialogShownToken { get { return "DialogShownToken"; } }
        public static string DialogClosedToken { get { return "DialogClosedToken"; } }

        protected DialogMessage DlgMsg { get; set; }
        #endregion

        #region toolkit MVVM messenger handling
        /// <summary>
        /// Shared by every dialog instance since it is static, with one slot, so at most one holder
        /// at a time.
        /// </summary>
        protected readonly static SemaphoreSlim DialogPopLock = new SemaphoreSlim(1, 1);

        protected IMessenger Messenger { get; set; }
        #endregion

        #region Abstract methods that should be implemented by child classes
        // Method to set message/content of dialog
        protected abstract void SetContent(DialogMessage dlgMsg);
        // Method to initialize messenger and register msg handlers
        protected abstract void SetMessenger();
        #endregion

        private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Handlers are attached before SetMessenger runs, which is a virtual call from the
        /// constructor: the child's fields are not yet initialized when it executes.
        /// </summary>
        public ContentDialogBase() {
            // Register event handlers
            // Note that if base ContentDialog class implements a given event
            // child ContentDialog class will be required to 'override' the method,
            // or just call 'new' method if the child class event handler with
            // same method name already exists.
            Opened += (sender, args) => OnContentDialogShown(sender, args);
            Closed += (sender, args) => OnContentDialogClosed(sender, args);
            PrimaryButtonClick += (sender, args) => OnButtonClick(sender, args);
            SecondaryButtonClick += (sender, args) => OnButtonClick(sender, args);
            CloseButtonClick += (sender, args) => OnButtonClick(sender, args);

            // Messenger must be set here; the Opened and Closed handlers send through it without a
            // null check.
            SetMessenger();
        }

        public void SetParent(XamlRoot xamlRoot) {
            XamlRoot = xamlRoot;
        }

        #region functions of dialog handle mechanism
        /// <summary>
        /// Order matters: the follow-up action runs before the next queued dialog is dequeued, so a
        /// dialog enqueued by the action is sorted in before the next pop.
        /// </summary>
        public async Task<ContentDialogResult> ShowDialogAsync() {
            ContentDialogResult result = await ShowContentAsync();

            HandleDlgCallback(result);
            // Has effect only if a button click already set the can-dequeue flag through
            // OnDialogManuallyClosed.
            PrioritizedDialogMessage.Dequeue();

            // return ContentDialogResult back to caller,
            // so the caller can determine what to do next
            // based on ContentDialogResult.Primary/Secondary
            return result;
        }

        protected virtual async Task<ContentDialogResult> ShowContentAsync() {
            return await ShowAsync();
        }

        /// <summary>
        /// DlgMsg must be assigned before the dialog closes; a null DlgMsg throws here.
        /// </summary>
        protected virtual void HandleDlgCallback(ContentDialogResult result) {
            switch (result) {
                case ContentDialogResult.Primary:
                    DlgMsg.PostActionPrimary?.Invoke();
                    break;
                case ContentDialogResult.Secondary:
                    DlgMsg.PostActionSecondary?.Invoke();
                    break;
                case ContentDialogResult.None:
                    DlgMsg.PostActionNone?.Invoke();
                    break;
                default:
                    // Reached only if ContentDialogResult gains a value beyond Primary, Secondary
                    // and None.
                    _logger.Error("[HandleDlgCallback] Wrong ContentDialogResult: " + result.ToString());
                    break;
            }
        }

        private void OnContentDialogShown(ContentDialog sender, ContentDialogOpenedEventArgs args) {
            // write DialogShownToken message
            Messenger.Send(sender, DialogShownToken);
        }

        private void OnContentDialogClosed(ContentDialog sender, ContentDialogClosedEventArgs args) {
            // write DialogClosedToken message
            Messenger.Send(sender, DialogClosedToken);
        }

        /// <summary>
        /// All three buttons clear the current dialog so ShowDialogAsync can pop the next one once
        /// the dialog returns.
        /// </summary>
        private void OnButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args) {
            PrioritizedDialogMessage.OnDialogManuallyClosed();
        }
        #endregion
    }

}
