/*
 * Turns update policies into the list of profiles that may be updated and announces them through
 * two events. For each policy it asks the IUpdateQuery for a response, lets the IProfileSelector
 * pick profiles, and then filters them. Hotfix profiles always pass. Other profiles are compared
 * with the last version and user reply recorded in the IUpdateDatabase. Each profile that passes
 * raises ProfileGenerated at once, and GenerationFinished receives the whole list after every
 * policy is handled.
 */
using DalneLia.CCSystem.Validator;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.WebAPI.V2;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxmeNix.Implementation
{
    public class UpdatableProfileGenerator : IProfileGenerator
    {
        #region Private Fields

        /// <summary>
        /// 从服务器获取更新信息
        /// </summary>
        private readonly IUpdateQuery _query;
        private readonly IProfileSelector _profileSelector;
        /// <summary>
        /// Source of the last user reply and last recorded version for non-hotfix profiles; this
        /// class only reads from it.
        /// </summary>
        private readonly IUpdateDatabase _userReplyStatusLogger;

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        #endregion Private Fields

        public UpdatableProfileGenerator(IUpdateQuery query,
                                       IProfileSelector profileSelector,
                                       IUpdateDatabase userReplyStatusController)
        {
            _query = query;
            _profileSelector = profileSelector;
            _userReplyStatusLogger = userReplyStatusController;
        }

        #region Public Events

        /// <summary>
        /// Raised once per accepted profile, in selection order, while Generate is still running
        /// and before GenerationFinished.
        /// </summary>
        public event Action<Profile> ProfileGenerated;

        /// <summary>
        /// Raised once per Generate call with every accepted profile, possibly an empty list. It is
        /// not raised when a profile without a local version throws.
        /// </summary>
        public event Action<List<Profile>> GenerationFinished;

        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// Single-policy form of Generate; a null policy is rejected by the validator before any
        /// query is made.
        /// </summary>
        public void Generate(UpdatePolicy policy)
        {
            ArgumentValidator.NotNull(policy, nameof(policy));
            var canBeUpdated = GetUpdatableProfiles(policy);
            GenerationFinished?.Invoke(canBeUpdated);
        }

        /// <summary>
        /// 根据 policies 生成升级计划
        /// </summary>
        /// <param name="policies"></param>
        public void Generate(IEnumerable<UpdatePolicy> policies)
        {
            ArgumentValidator.NotNull(policies, nameof(policies));

            var canBeUpdated = new List<Profile>();

            // Results are appended per policy, so a profile chosen by two policies appears twice
            // and ProfileGenerated fires for it twice.
            foreach (var versionRequest in policies)
            {
                canBeUpdated.AddRange(GetUpdatableProfiles(versionRequest));
            }
            GenerationFinished?.Invoke(canBeUpdated);
        }

        public ConnectionStatus GetConnectionStatus()
        {
            return _query.CheckConnectionStatus();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Queries the response for one policy, selects profiles by the policy Type, then filters
        /// them. A null response or a null selection yields an empty list rather than null.
        /// </summary>
        private List<Profile> GetUpdatableProfiles(UpdatePolicy policy)
        {
            _logger.Info("Update category: {0}: ", policy.Category);
            _logger.Trace("Update Request: {0}", JsonConvert.SerializeObject(policy));

            var policyResponse = _query.GetPolicyResponse(policy);
            var profileCollection = new List<Profile>();

            if (policyResponse != null)
            {
                _logger.Trace("Policy Response: {0}", JsonConvert.SerializeObject(policyResponse));

                var profiles = _profileSelector.Select(policy.Type, policyResponse);
                if (profiles != null)
                {
                    _logger.Trace($"Generated {profiles.Count} profile " + $"using Query [{_query.GetType()}], " + $"Selector [{_profileSelector.GetType()}]: {string.Join(", ", profiles.Select(x => x.Model))}");
                    profileCollection = RaiseSingleProfileGeneratedEventIfNeeded(profiles);
                }
            }

            return profileCollection;
        }

        private List<Profile> RaiseSingleProfileGeneratedEventIfNeeded(IEnumerable<Profile> profiles)
        {
            List<Profile> canBeUpdatedProfile = new List<Profile>();

            // When neither event has a subscriber, no filtering or database reads happen and an
            // empty list is returned.
            if (ProfileGenerated != null || GenerationFinished != null)
            {
                foreach (var profile in profiles)
                {
                    // Hotfix profiles skip the version and reply checks entirely and are always
                    // accepted.
                    if (profile.IsHotfix)
                    {
                        _logger.Info("Found a hotfix profile {0}", profile);
                        PerformForOneUpdatableProfile(canBeUpdatedProfile, profile);
                    }
                    else
                    {
                        var lastReply = _userReplyStatusLogger.ReadUserReply(profile);
                        var localLastVersionString = _userReplyStatusLogger.ReadLastUpdateVersion(profile);

                        // A non-hotfix profile must have a registered last version. A null or
                        // empty one throws, which aborts the whole Generate call, including later
                        // profiles and policies and the GenerationFinished event.
                        if (string.IsNullOrEmpty(localLastVersionString))
                        {
                            throw new InvalidOperationException("The software has not registered update requst: " + profile);
                        }
                        else
                        {
                            if (CompareWithLocalStatusAndPerformAction(profile, lastReply, localLastVersionString))
                            {
                                PerformForOneUpdatableProfile(canBeUpdatedProfile, profile);
                            }
                        }
                    }
                }
            }

            return canBeUpdatedProfile;
        }

        /// <summary>
        /// Each accepted profile is appended and then announced, so list order and event order
        /// match.
        /// </summary>
        private void PerformForOneUpdatableProfile(IList<Profile> canBeUpdated, Profile profile)
        {
            canBeUpdated.Add(profile);
            ProfileGenerated?.Invoke(profile);
        }

        /// <summary>
        /// 检查本地状态并执行操作
        /// </summary>
        /// <returns>是否需要执行生成</returns>
        private bool CompareWithLocalStatusAndPerformAction(
            Profile profile,
            UserReply lastReply,
            string localLastVersionString)
        {
            bool result = true;

            // Both strings go through System.Version, so a malformed version throws here. Missing
            // components compare as lower: "1.2" is older than "1.2.0", and "1.10" is newer than
            // "1.2".
            var remoteLast = new Version(profile.Version);
            var local = new Version(localLastVersionString);

            // Example with local 2.0: remote 2.1 is accepted with any reply, and remote 2.0 is
            // accepted only after AcceptQueryOnly. Remote 2.0 with any other reply is ignored, and
            // so is remote 1.9.
            if (RemoteVersionIsNewerThanLcoal(remoteLast, local))
            {
                _logger.Info("Profile {0} can been generated because remote version {1} is newer than local {2}", profile, remoteLast, local);
            }
            else if (lastReply == UserReply.AcceptQueryOnly && RemoteVersionIsSameAsLocal(remoteLast, local))
            {
                _logger.Info("Profile {0} can been generated because the user has accept query only", profile);
            }
            else
            {
                IgnoreProfileAndLogReason(profile, lastReply, remoteLast, local);
                _logger.Info("Profile ignored: {0}.", profile);

                result = false;
            }

            return result;
        }

        /// <summary>
        /// Only logs. For an equal version with None, Dismiss or Postpone neither branch matches,
        /// so only the caller's Info line records the skip.
        /// </summary>
        private void IgnoreProfileAndLogReason(Profile profile, UserReply lastReply, Version remoteLast, Version local)
        {
            if (RemoteVersionIsSameAsLocal(remoteLast, local) && UserHasReplied(lastReply))
            {
                _logger.Trace("Profile Ignored: {0} remote version is same as local and user has replied [{1}]", profile, lastReply);
            }
            else if (RemoteVersionIsOlderThanLocal(remoteLast, local))
            {
                _logger.Trace("Profile Ignored: {0} because remote version is older than loacl version [{1}]", profile, local);
            }
        }

        private bool RemoteVersionIsNewerThanLcoal(Version remote, Version local) => remote > local;

        private bool RemoteVersionIsSameAsLocal(Version remote, Version local) => remote == local;

        private bool RemoteVersionIsOlderThanLocal(Version remote, Version local) => remote < local;

        /// <summary>
        /// None, AcceptQueryOnly, Dismiss and Postpone are not counted as a reply here.
        /// </summary>
        private bool UserHasReplied(UserReply lastReply) => lastReply == UserReply.Decline || lastReply == UserReply.Accept;

        #endregion Private Methods
    }
}
