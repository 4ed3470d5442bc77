/*
 * Maps a bound DeviceStatus to a Visibility. A null status, or any of the seven listed warnings,
 * hides the row. Otherwise the row shows only when the update check frequency is Manual.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System;

namespace DriverCommand.UI.Converters
{
    public class AutomaticCheckFrequencyTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // A null bound value reaches the null test below. A value of any other type makes this
            // cast throw.
            var status = (DeviceStatus)value;

            if (status == null  ||
                status.Warning == WarningCTA.StoreError ||
                status.Warning == WarningCTA.UpToDate ||
                status.Warning == WarningCTA.UnableToUpdateDriver ||
                status.Warning == WarningCTA.NoInternet ||
                status.Warning == WarningCTA.ServerInterrupt ||
                status.Warning == WarningCTA.ManualUpdateAvailable ||
                status.Warning == WarningCTA.NotSupportedWin10)
            {
                return Visibility.Collapsed; // Cases where we should hide monitored status row.
            }

            return
                status.UpdateCheckFrequency == AutomaticCheckFrequency.Manual ?
                Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Only one-way binding is supported; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
