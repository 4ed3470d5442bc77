/*
 * Converts a list of any UpdatableTarget subtype into a list typed as the base UpdatableTarget.
 */
using DalneLia.Collections;
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public static class TargetExtensions
    {
        public static List<UpdatableTarget> GetTargets<T>(this List<T> targets) where T : UpdatableTarget
        {
            return targets.CastObjectCollectionToSpecifiedTypeList<UpdatableTarget>();
        }
    }
}
