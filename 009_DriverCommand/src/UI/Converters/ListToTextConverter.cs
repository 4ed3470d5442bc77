using Microsoft.UI.Xaml.Data;
using System;
using System.Collections;
using System.Linq;

namespace DriverCommand.UI.Converters
{
    /// <summary>
    /// Shows a list, such as an IT setting's severities or categories, as one line of text with
    /// its items separated by commas; a missing list shows nothing.
    /// </summary>
    public class ListToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return value is IEnumerable items ? string.Join(", ", items.Cast<object>()) : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
