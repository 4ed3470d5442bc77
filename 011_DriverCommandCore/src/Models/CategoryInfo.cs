/*
 * Pairs a driver category with a selection flag. Every write to IsSelected, even one that does not
 * change the value, invokes the parameterless PropertyChanged delegate when one is attached.
 */
using DriverCommand.Core.Kernel.Enumeration;
using System;

namespace DriverCommand.Core.Models
{
    /// <summary>
    ///     This class is for checkbox usage.
    /// </summary>
    public class CategoryInfo
    {
        private bool _isSelected;
        public Action PropertyChanged;

        public DriverCategory CategoryName { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                if (PropertyChanged != null) PropertyChanged();
            }
        }
    }
}
