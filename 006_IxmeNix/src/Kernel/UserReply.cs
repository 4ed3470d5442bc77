/*
 * Possible user replies; UpdatableProfileGenerator counts Accept and Decline as replied and
 * re-offers same versions after AcceptQueryOnly.
 */
namespace IxmeNix.Kernel
{
    public enum UserReply
    {
        None,

        AcceptQueryOnly,
        Accept,
        Decline,
        Dismiss,
        Postpone
    }
}
