/*
 * Update modes, from None through stable, beta and debug to test.
 */
namespace IxmeNix.Kernel
{
    public enum UpdateMode
    {
        None,
        stable,
        releaseVerification,
        beta,
        debug,
        silent,
        test
    }
}
