namespace DalneLia.UI.Interface.Dialog
{
  //don't change the order, numbering is fixed
  public enum DialogPriority
  {
    /// <summary>
    /// Values 0, 1, 2 order the queue from lowest to highest importance.
    /// </summary>
    Low = 0,
    Medium,
    High
  }
}
