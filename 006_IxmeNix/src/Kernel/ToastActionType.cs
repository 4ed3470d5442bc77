/*
 * Kinds of toast action: none, update, post action or AwakeAppMainUI.
 */
namespace IxmeNix.Kernel
{
    public enum ToastActionType
    {
        None,
        Update,
        PostAction,
        AwakeAppMainUI
    }
}
