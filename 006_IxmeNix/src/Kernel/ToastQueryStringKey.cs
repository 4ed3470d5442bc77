/*
 * Keys for toast query-string values, from SoftwareName to ActionInterpreter.
 */
namespace IxmeNix.Kernel
{
    public enum ToastQueryStringKey
    {
        SoftwareName,
        ToastType,
        UserReply,
        Profile,
        ActionContext,
        ActionInterpreter
    }
}
