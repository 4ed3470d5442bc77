/*
 * Decides when an application update policy is due and builds that policy. CheckUpdateRequirement
 * treats silent update mode as always due. In other modes, it compares the days since the last APP
 * policy was generated with a threshold that depends on how long the device has been activated.
 * MakeDecision accepts only the two APP query types. It pairs the selector's update mode with the
 * requests that the searcher returns. The two internal test fields override the clock and the
 * activation age only when they hold something other than their sentinel values.
 */
using DriverCommand.Core.Kernel.Enumeration;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Interface;
using NLog;
using System;
using IxmeNix.Parameter;

namespace IxmeNix.Implementation
{
    public class AppPolicyMaker : IUpdatePolicyMaker
    {
        private readonly IPolicyDataSelector _modeSelector;
        private readonly IUpdateRequestSearcher _requestSearcher;
        /// <summary>
        /// NaN is the unset marker; any other value replaces DeviceParameter.ActivatedDays.
        /// </summary>
        internal double ActivatedDayForTest = double.NaN;
        /// <summary>
        /// DateTime.MaxValue is the unset marker that makes the check read DateTime.Now instead.
        /// </summary>
        internal DateTime NowForTest = DateTime.MaxValue;

        public AppPolicyMaker(IPolicyDataSelector modeSelector, IUpdateRequestSearcher requestSearcher)
        {
            _modeSelector = modeSelector;
            _requestSearcher = requestSearcher;
        }

        public bool CheckUpdateRequirement()
        {
            var ret = false;
            if (_modeSelector.GetUpdateMode() == UpdateMode.silent)
            {
                ret = true;
            }
            else
            {
                var lastTime = _modeSelector.GetLastPolicyGenerateDate(QueryType.APP);
                var now = NowForTest == DateTime.MaxValue ? DateTime.Now : NowForTest;
                // Fractional days are kept, so last generation at Monday 10:00 and now at Tuesday
                // 09:00 gives about 0.96, which is not yet due on a one-day threshold.
                var interval = now.Subtract(lastTime).TotalDays;

                var activatedDays = double.IsNaN(ActivatedDayForTest)
                    ? DeviceParameter.ActivatedDays
                    : ActivatedDayForTest;

                // Devices activated up to and including 90 days ago are due after more than one
                // day; older devices are due only after more than seven days.
                if (activatedDays <= 90)
                {
                    if (interval > 1)
                    {
                        ret = true;
                    }
                }
                else
                {
                    if (interval > 7)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        public UpdatePolicy MakeDecision(QueryPackageGroup groups, System.Collections.Immutable.ImmutableList<string> queryProducts,  QueryType queryType)
        {
            if(!(queryType == QueryType.APP || queryType == QueryType.APP_With_NonStandardProduct))
            {
                throw new InvalidOperationException($"Doesn't support generating {queryType} policy");
            }

            var mode = _modeSelector.GetUpdateMode();
            // This flag is true only for APP_With_NonStandardProduct and selects the searcher's
            // request mode.
            bool hasQueryAppOnly = queryType == QueryType.APP_With_NonStandardProduct;

            // The policy is always labelled APP, even when APP_With_NonStandardProduct was asked for;
            // that only switches the request search mode.
            return new UpdatePolicy(_requestSearcher.GetUpdateRequests(queryProducts, hasQueryAppOnly), mode, groups, QueryType.APP);
        }
    }
}
