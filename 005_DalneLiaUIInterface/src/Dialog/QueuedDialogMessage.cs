/*
 * Wraps a dialog message with a copy of its priority and a timestamp, which defaults to the
 * current local time.
 */
using System;

namespace DalneLia.UI.Interface.Dialog
{
  public class QueuedDialogMessage
  {
    public QueuedDialogMessage(DialogMessage dlgMsg, DateTime? timestamp = null)
    {
      DlgMessage = dlgMsg ;
      Priority = dlgMsg.Priority;
      Timestamp = timestamp ?? DateTime.Now;
    }
    public DialogMessage DlgMessage { get; private set; }
    public DialogPriority Priority { get; private set; }
    public DateTime Timestamp { get; private set; }
  }
}
