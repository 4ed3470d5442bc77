/*
 * Sends a DialogMessage through the injected messenger on the ShowMessageToken channel, and leaves
 * building messages from a caller-chosen type T to subclasses; registered recipients do the actual
 * showing.
 */
using DalneLia.UI.Interface.Dialog;
using CommunityToolkit.Mvvm.Messaging;

namespace WindowsAppUILibrary.Dialog {

    public abstract class MessengerDialogService<T> : IDialogMessageService<T> {

        #region dialog token names
        public static string ShowMessageToken { get { return "ShowMessageToken"; } }

        /// <summary>
        /// These return the same strings as ContentDialogBase's tokens, so recipients registered
        /// under either class receive the shown and closed messages.
        /// </summary>
        public static string DialogShownToken { get { return "DialogShownToken"; } }
        public static string DialogClosedToken { get { return "DialogClosedToken"; } }

        public static bool IsDefaultDialogForTest { get; set; }
        #endregion

        readonly IMessenger _messenger;
        public MessengerDialogService(IMessenger messenger) {
            _messenger = messenger;
        }

        public abstract DialogMessage CreateDialogMessage(T dlgMsgType);

        public void ShowMessage(DialogMessage dlgMsg) {
            // write ShowMessageToken message
            _messenger.Send<DialogMessage, string>(dlgMsg, ShowMessageToken);
        }
    }

}
