/*
 * Turns a collection's emptiness into a boolean for binding. The converter parameter, "driver" or
 * "winKB", decides which view-model collection type the value is read as. The result is false only
 * when that collection has no items.
 */
using NLog;
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections.ObjectModel;

using DriverCommand.Core.ViewModels;
using DriverCommand.Core.ViewModels.UpdateComponents;

namespace DriverCommand.UI.Converters
{
    class CountToBooleanConverter : IValueConverter
    {
        private readonly static ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            var str = parameter as string;

            if (str == "driver")
            {
                ObservableCollection<UpdatableDriverViewModel> drivers = value as ObservableCollection<UpdatableDriverViewModel>;

                if (drivers.Count == 0)
                {
                    return false;
                }
            }
            else if (str == "winKB")
            {
                ObservableCollection<UpdatableWindowsKBViewModel> winKB = value as ObservableCollection<UpdatableWindowsKBViewModel>;

                if (winKB.Count == 0)
                {
                    return false;
                }
            }
            else
            {
                // A missing or unrecognised parameter is only logged, not rejected, and execution
                // falls through to return true.
                _logger.Error("Invalid input parameter: " + str);
            }

            // Reached both for non-empty collections and for unrecognised parameters.
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
