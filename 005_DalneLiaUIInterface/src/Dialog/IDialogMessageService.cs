/*
 * Contract to show a dialog message and build one from a T value.
 */
namespace DalneLia.UI.Interface.Dialog
{
  public interface IDialogMessageService<T>
  {
    void ShowMessage(DialogMessage dlgMsg);
    DialogMessage CreateDialogMessage(T dlgMsgType);
  }
}
