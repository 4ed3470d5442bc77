/*
 * Supplies the text that a XAML binding shows for a driver category, looking the category up in a
 * fixed table of resource strings.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.UI.LocalizationStrings;
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections.Generic;

namespace DriverCommand.UI.Converters
{
    /// <summary>
    /// Turns a driver category into its localized name; a category without a text of its own
    /// keeps its enum name.
    /// </summary>
    public class DriverCategoryToMultiLanguageConverter : IValueConverter
    {
        /// <summary>
        /// The resource texts are read once, when the converter is constructed, so a language
        /// changed later shows only in a new instance.
        /// </summary>
        public Dictionary<DriverCategory, string> DateCategory { get; } = new()
        {
            { DriverCategory.Audio, Resources.Audio },
            { DriverCategory.Biometric_Authentication, Resources.BiometricAuthemtication },
            { DriverCategory.Bluetooth, Resources.Bluetooth },
            { DriverCategory.Camera, Resources.Camera },
            { DriverCategory.Card_Reader, Resources.CardReader },
            { DriverCategory.Pointing_Device, Resources.PointingDevice },
            { DriverCategory.Software_and_Utility, Resources.SoftwareAndUtility },
            { DriverCategory.USB, Resources.USB },
            { DriverCategory.Graphics, Resources.Graphics },
            { DriverCategory.Chipset, Resources.Chipset },
            { DriverCategory.Networking, Resources.Networking },
            { DriverCategory.Firmware, Resources.Firmware }
        };

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The bound value must be a boxed DriverCategory. Null or any other type throws here
            // instead of getting a fallback text.
            var category = (DriverCategory)value;
            // For example, DriverCategory.USB gives Resources.USB, while an unmapped category
            // gives its enum name with the underscores kept.
            return DateCategory.TryGetValue(category, out var name) ? name : category.ToString();
        }

        /// <summary>
        /// Bindings can use this converter one way only: a value written back from the view throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
