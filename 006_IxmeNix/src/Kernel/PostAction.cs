/*
 * Action after an update: none or a reboot.
 */
namespace IxmeNix.Kernel
{
    public enum PostAction
    {
        None,
        Reboot
    }
}
