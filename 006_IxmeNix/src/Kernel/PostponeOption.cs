/*
 * Postpone choices: none, ten minutes, one hour or six hours.
 */
namespace IxmeNix.Kernel
{
    public enum PostponeOption
    {
        None,
        Postpone_10mins,
        Postpone_1hour,
        Postpone_6hour
    }
}
