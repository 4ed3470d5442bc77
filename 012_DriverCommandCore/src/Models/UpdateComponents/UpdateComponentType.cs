/*
 * Kinds of update item; Display gives WindowsKB the shown name "Windows KB".
 */
#region

using System.ComponentModel.DataAnnotations;

#endregion

namespace DriverCommand.Core.Models.UpdateComponents
{
    public enum UpdateComponentType
    {
        [Display(Name = "Windows KB")] WindowsKB = 0,
        Driver = 1,
        APP = 2
    }
}
