/*
 * Priority names matched against a profile's For_groups; Profile.Group tries them in this order.
 */
namespace IxmeNix.Kernel
{
    public enum PackagePriority
    {
        Critical = 0,
        Optional,
        Lowest,
        None,
        Service
    }
}
