/*
 * Moves a time forward by the delay that a postpone option names. For example, 09:00 with
 * Postpone_1hour gives 10:00.
 */
using System;
using IxmeNix.Kernel;

namespace IxmeNix.Utility
{
    public static class DatetimeHelper
    {
        public static DateTime IncreaseByPostponeOption(PostponeOption postponeOption, DateTime dateTime)
        {
            switch (postponeOption)
            {
                case PostponeOption.Postpone_10mins:
                    return dateTime.AddMinutes(10);
                case PostponeOption.Postpone_1hour:
                    return dateTime.AddHours(1);
                case PostponeOption.Postpone_6hour:
                    return dateTime.AddHours(6);
                // Any other option, including an unlisted enum value, returns the time unchanged.
                default:
                    return dateTime;
            }
        }
    }
}
