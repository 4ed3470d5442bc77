/*
 * Numbered states an Updated record keeps in its required Status column.
 */
namespace IxmeNix.Kernel
{
    public enum UpdateStatus
    {
        None = 0x00,
        Accepted = 0x01,
        GotDetailed = 0x02,
        TaskGenerated = 0x03,
        Enqueued = 0x04,
        Finished = 0x05,
        NeedUpdate = 0x06
    }
}
