/*
 * Carries a dialog result string, a device status, a selected time and a reboot flag, all assigned
 * once in the constructor and not settable from outside the class.
 */
namespace DriverCommand.Core.Models
{
    public class RetryUpdateMessageAction
    {
        public RetryUpdateMessageAction(string dialogResultStr, DeviceStatus deviceStatus,
            int selectedTime, bool needReboot)
        {
            DialogResultStr = dialogResultStr;
            DeviceStat = deviceStatus;
            SelectedTime = selectedTime;
            NeedReboot = needReboot;
        }

        public string DialogResultStr { get; private set; }
        public DeviceStatus DeviceStat { get; private set; }
        public int SelectedTime { get; private set; }
        public bool NeedReboot { get; private set; }
    }
}
