/*
 * Turns a stored settings value into the localized label shown for it, with the ConverterParameter
 * string choosing which label list to use. "Frequency" and "UpdateBehavior" take an enum and "Day"
 * takes a plain int, while any other parameter gives an empty string. The value is used directly
 * as a list index, so each list's order must match the numeric values it is indexed by.
 */
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections.Generic;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.UI.LocalizationStrings;

namespace DriverCommand.UI.Converters
{
    public class CustomizedSettingsToViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            string type = parameter as string;
            string result = "";
            var frequency = new List<string>()
                {Resources.ManualUpdatesOnly, Resources.Weekly, Resources.Monthly};
            var behavior = new List<string>()
                { Resources.DownloadInstall, Resources.NotifyOnly };
            // Index 0 is Sunday, so a Day value of 1 yields Monday; the value must be 0 to 6.
            var day = new List<string>()
                { Resources.Sunday, Resources.Monday, Resources.Tuesday, Resources.Wednesday,
                    Resources.Thursday, Resources.Friday, Resources.Saturday };

            switch (type)
            {
                case "Frequency":
                    var frequencyEnum = (AutomaticCheckFrequency)value;
                    result = frequency[(int)frequencyEnum];
                    break;
                case "UpdateBehavior":
                    var behaviorEnum = (UpdateBehavior)value;
                    result = behavior[(int)behaviorEnum];
                    break;
                case "Day":
                    var dayValue = (int)value;
                    result = day[dayValue];
                    break;
                default:
                    break;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
