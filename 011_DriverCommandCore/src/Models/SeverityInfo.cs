/*
 * Holds one severity level with a selection flag and calls the PropertyChanged callback after
 * every assignment to IsSelected, even when the value is unchanged.
 */
using DriverCommand.Core.Kernel.Enumeration;
using System;

namespace DriverCommand.Core.Models
{
    public class SeverityInfo
    {
        public Action PropertyChanged;

        private bool _isSelected;

        public DriverSeverity SeverityName { set; get; }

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
