/*
 * Copies the updatable-target count, total size and settings CTA from a DeviceStatus into a
 * settable shape for a toast, with zero values when no status is given.
 */
namespace DriverCommand.Core.Models.Notification
{
    using DriverCommand.Core.Kernel.Enumeration;
    using DriverCommand.Core.Models.Update;
    public class DeviceStatusToastMessage
    {
        public DeviceStatusToastMessage()
        {
        }

        public DeviceStatusToastMessage(DeviceStatus status)
        {
            // A null status gives zero for all three, including the UpdateBehavior whose value is
            // 0.
            this.DriverCount = status == null ? 0 : status.UpdatableTargetCount;
            this.DriverSize = status == null ? 0 : status.UpdatableTargetsTotalSize;
            this.SettingsCTA = status == null ? 0 : status.SettingsCTA;
        }

        public int DriverCount { get; set; }

        public double DriverSize { get; set; }

        public UpdateBehavior SettingsCTA { get; set; }
    }
}
