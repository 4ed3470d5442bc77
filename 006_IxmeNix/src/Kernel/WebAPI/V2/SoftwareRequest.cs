/*
 * Builds the JSON filter for a software query. The product code always goes into
 * advanced_param1__contains. The registry-aware constructor also adds a group name and, when the
 * product is marked as needing an update, a lower bound on the modify date. A group or date that
 * is not set is left out of the serialized body.
 */
using System;
using DalneLia.Registry;
using IxmeNix.Kernel.Registry;
using IxmeNix.Parameter;
using Newtonsoft.Json;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class SoftwareRequest
    {
        public SoftwareRequest() { }

        public SoftwareRequest(UpdateRequest updateRequest)
        {
            AdvancedParameter1Contains = updateRequest.ProductCode;
        }

        public SoftwareRequest(IRegistry registry, UpdateRequest updateRequest, string group)
        {
            AdvancedParameter1Contains = updateRequest.ProductCode;

            GroupName = group;
            try
            {
                var rawUpdateStatus = IxmeNixRegistry.GetValue(registry, 
                                                                 UpdateStatusParameter.UpdateStatusKey,
                                                                 updateRequest.ProductCode);
                // Enum.TryParse is case-sensitive here. The date bound is added only when the
                // stored status is NeedUpdate and a group was given.
                if (Enum.TryParse(rawUpdateStatus, out UpdateStatus status) 
                    && status == UpdateStatus.NeedUpdate
                    && !string.IsNullOrEmpty(GroupName))
                {
                    MoifyDateGT = IxmeNixRegistry.GetValue(registry,
                                                            ProfileRegistryKey.ReleaseDateKey,
                                                            updateRequest.ProductCode);
                }
            }
            catch
            {
                // Any failure while reading the registry drops the date bound, and
                // NullValueHandling.Ignore then skips the null value.
                MoifyDateGT = null;
            }
        }
        [JsonProperty(PropertyName = "advanced_param1__contains")]
        public string AdvancedParameter1Contains { get; set; }

        [JsonProperty(PropertyName = "for_groups__name")]
        public string GroupName { get; set; }

        [JsonProperty(PropertyName = "modify_date__gt", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        public string MoifyDateGT { get; set; }

        /// <summary>
        /// Newtonsoft calls ShouldSerializeGroupName by naming convention, so a null or empty group
        /// is omitted from the JSON.
        /// </summary>
        public bool ShouldSerializeGroupName() => !string.IsNullOrEmpty(GroupName);
    }
}
