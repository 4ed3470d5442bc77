/*
 * Builds the body of an update query, which Newtonsoft.Json serializes under the snake_case names
 * given in the attributes. The constructor expands the requested package group for the update mode
 * into single groups. It then makes either one SoftwareRequest per request and group, reading a
 * registry, or one per request with the group names listed separately. Setting Mode also fills
 * ChannelName, and Type decides both the serialized category and the latest flag. The
 * ShouldSerialize methods leave filters out of the JSON when they are empty, and leave the group
 * names out when the category is not Hotfix.
 */
using DriverCommand.Core.Kernel.Update;
using DriverCommand.Core.Kernel.Enumeration;
using DalneLia.Collections;
using DalneLia.Registry;
using IxmeNix.Kernel;
using IxmeNix.Parameter;
using IxmeNix.Utility;
using NLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class UpdatePolicy
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        [JsonPropertyAttribute(PropertyName = "flags")]
        public QueryFlags Flags { get; set; } = new QueryFlags();

        private UpdateMode _mode;

        public UpdatePolicy(List<UpdateRequest> updateRequests, UpdateMode updateMode, QueryPackageGroup queryGroup, QueryType type)
        {
            // Both branches below use this expanded list, so an unknown group combination throws
            // here before any request is built.
            var groups = GetTargetGroupList(updateMode, queryGroup);
            var internalSoftReqList = new List<SoftwareRequest>();

            if (type == QueryType.OriginalAll)
            {
                // RegistryForTest, when not null, takes the place of the system registry.
                var selectedRegistry = RegistryForTest ?? SystemToolParameter.Registy;

                foreach (var updateRequest in updateRequests.OrEmptyIfNull())
                {
                    // For OriginalAll the groups are folded into the requests. For example, two
                    // update requests and the groups Critical and Optional give four
                    // SoftwareRequests, and GroupsNameIn stays null.
                    foreach (var queryGroup2 in groups)
                    {
                        internalSoftReqList.Add(new SoftwareRequest(selectedRegistry, updateRequest, queryGroup2.ToString()));
                    }
                }
            }
            else
            {
                internalSoftReqList = updateRequests.Select((UpdateRequest x) => new SoftwareRequest(x)).ToList();
                var groupNames = groups.Select((QueryPackageGroup x) => x.ToString());

                // Here each request carries no group, and the groups travel as names in
                // GroupsNameIn.
                GroupsNameIn = new Collection<string>(groupNames.ToList());
            }

            // With no requests, Requests stays null rather than holding an empty collection.
            if (internalSoftReqList.Count > 0)
            {
                Requests = new Collection<SoftwareRequest>(internalSoftReqList);
            }

            Type = type;
            Mode = updateMode;
            // Type must be set before this line, since Latest is computed from it.
            Flags.Latest = Type == QueryType.OriginalAll;
        }

        /// <summary>
        /// Mode itself is not serialized; its setter derives ChannelName, so the channel name
        /// written to JSON follows the mode given to the constructor.
        /// </summary>
        [JsonIgnore]
        public UpdateMode Mode
        {
            get
            {
                return _mode;
            }
            private set
            {
                _mode = value;
                ChannelName = UpdateModeHelper.GetChannelName(_mode);
            }
        }

        [JsonIgnore]
        public QueryType Type { get; internal set; }

        [JsonPropertyAttribute(PropertyName = "channel__name")]
        public string ChannelName { get; set; }

        /// <summary>
        /// The category is the numeric value of Type.
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "category")]
        public int Category
        {
            get
            {
                return (int)Type;
            }
        }

        [JsonPropertyAttribute(PropertyName = "for_groups__name__in")]
        public Collection<string> GroupsNameIn { get; set; }

        [JsonPropertyAttribute(PropertyName = "requests")]
        public Collection<SoftwareRequest> Requests { get; set; }

        [JsonPropertyAttribute(PropertyName = "advanced_param2__contains")]
        public string AdvancedParam2Contains { get; set; }

        [JsonPropertyAttribute(PropertyName = "exclude_id__in")]
        public List<int> ExcludeIdIn { get; set; }

        /// <summary>
        /// Newtonsoft.Json calls ShouldSerialize plus the property name to decide whether to write
        /// that property; this filter is omitted when null or empty.
        /// </summary>
        public bool ShouldSerializeAdvancedParam2Contains()
        {
            return !string.IsNullOrEmpty(AdvancedParam2Contains);
        }

        public bool ShouldSerializeExcludeIdIn()
        {
            return ExcludeIdIn != null && ExcludeIdIn.Count > 0;
        }

        /// <summary>
        /// Group names are written only for Hotfix queries, although the constructor fills them for
        /// every type other than OriginalAll.
        /// </summary>
        public bool ShouldSerializeGroupsNameIn()
        {
            return Category == (int)QueryType.Hotfix;
        }

        /// <summary>
        /// Convert the group to beta refine if mode is beta.
        /// </summary>
        private static List<QueryPackageGroup> GetTargetGroupList(UpdateMode mode, QueryPackageGroup queryGroup)
        {
            // Beta mode adds the BetaUser flag to the requested groups. For example, Critical becomes
            // CriticalAndBetaUser, which expands to Critical and BetaUser.
            var refinedGroup = queryGroup;

            if (mode == UpdateMode.beta)
            {
                refinedGroup = queryGroup | QueryPackageGroup.BetaUser;
                _logger.Trace($"Convert {queryGroup} to {refinedGroup} for beta user mode.");
            }

            var outputList = new List<QueryPackageGroup>();

            // The switch splits a combined flag value into its single groups. Any value without a
            // case is logged and rejected with ArgumentException.
            switch (refinedGroup)
            {
                case QueryPackageGroup.Critical:
                    outputList.Add(QueryPackageGroup.Critical);
                    break;
                case QueryPackageGroup.Optional:
                    outputList.Add(QueryPackageGroup.Optional);
                    break;
                case QueryPackageGroup.Both:
                    outputList.Add(QueryPackageGroup.Critical);
                    outputList.Add(QueryPackageGroup.Optional);
                    break;
                case QueryPackageGroup.BetaUser:
                    outputList.Add(QueryPackageGroup.BetaUser);
                    break;
                case QueryPackageGroup.CriticalAndBetaUser:
                    outputList.Add(QueryPackageGroup.Critical);
                    outputList.Add(QueryPackageGroup.BetaUser);
                    break;
                case QueryPackageGroup.OptionalAndBetaUser:
                    outputList.Add(QueryPackageGroup.Optional);
                    outputList.Add(QueryPackageGroup.BetaUser);
                    break;
                case QueryPackageGroup.All:
                    outputList.Add(QueryPackageGroup.Critical);
                    outputList.Add(QueryPackageGroup.Optional);
                    outputList.Add(QueryPackageGroup.BetaUser);
                    break;
                default:
                    var message = $"Doesn't define the group {refinedGroup}";
                    _logger.Error(message);
                    throw new ArgumentException(message);
            }

            return outputList;
        }

        internal IRegistry RegistryForTest;
    }
}
