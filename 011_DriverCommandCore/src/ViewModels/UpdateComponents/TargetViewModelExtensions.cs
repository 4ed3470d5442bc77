/*
 * Converts a list of any UpdatableTargetViewModel subtype into a List<UpdatableTargetViewModel> by
 * casting items through object and a collection helper.
 */
using System.Collections.Generic;
using System.Linq;
using DalneLia.Collections;

namespace DriverCommand.Core.ViewModels.UpdateComponents
{
    public static class TargetViewModelExtensions
    {
        public static List<UpdatableTargetViewModel> GetTargets<T>(this List<T> targets) where T : UpdatableTargetViewModel
        {
            return IEnumerableExtensions.CastObjectCollectionToSpecifiedTypeList<UpdatableTargetViewModel>(targets.Cast<object>());
        }
    }
}
