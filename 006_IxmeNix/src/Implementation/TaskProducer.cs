/*
 * Turns update policies into update tasks through a chain of generators connected by events.
 * CreateTask builds policies and passes them to the profile generator. Its GenerationFinished
 * event goes either straight to accepted-profile generation in silent mode, or to a toast and
 * direct critical hotfix path otherwise; the registry fixes this choice once, in the constructor.
 * Accepted profiles return through GotUserPermission, where the task generator builds an
 * UpdateTask and TaskCreated publishes it. ProductionFinished and ProductionFailed report the
 * outcome.
 */
using DalneLia.Registry;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Event;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using IxmeNix.Utility;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxmeNix.Implementation
{
    public class TaskProducer : ITaskProducer
    {
        private readonly IQueryPolicyContext _queryPolicyContext;
        private readonly IProfileGenerator _updatableProfileGenerator;
        private readonly IToastGenerator _notifierGenerator;
        private readonly IAcceptedProfileGenerator _acceptedProfileGenerator;
        private readonly ITaskGenerator _taskGenerator;
        private readonly IRegistry _registry;

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Starts as ManualUpdate, so profile generations finishing before the first CreateTask
        /// call are ignored by OnProfileGenerationFinished.
        /// </summary>
        private ExecuteMode _executeMode = ExecuteMode.ManualUpdate;

        public TaskProducer(IQueryPolicyContext queryPolicyContext,
                            IProfileGenerator profileGenerator,
                            IToastGenerator notifierGenerator,
                            IAcceptedProfileGenerator acceptedProfileGenerator,
                            ITaskGenerator taskGenerator,
                            IRegistry registry)
        {
            _queryPolicyContext = queryPolicyContext;
            _updatableProfileGenerator = profileGenerator;
            _notifierGenerator = notifierGenerator;
            _acceptedProfileGenerator = acceptedProfileGenerator;
            _taskGenerator = taskGenerator;
            _registry = registry;

            SubscribeEvent();
        }

        public event Action<UpdateTask> TaskCreated;
        public event Action<List<Profile>> ProductionFinished;
        public event Action<Exception> ProductionFailed;

        public void CreateTask(ExecuteMode executeMode = ExecuteMode.AutoUpdate)
        {
            _executeMode = executeMode;
            List<UpdatePolicy> policies = UpdateHelper.GeneratePolicies(_queryPolicyContext, false);
            // With no policies, ProductionFinished fires at once with an empty list. Otherwise any
            // completion is reported later through the generator's event.
            if (policies.Count > 0)
            {
                _updatableProfileGenerator.Generate(policies);
            }
            else
            {
                ProductionFinished?.Invoke(new List<Profile>());
            }
        }

        public void DealWithUnfinishedAcceptedProfile(List<Profile> unfinishedAcceptedProfiles)
        {
            GenerateAcceptedProfiles(unfinishedAcceptedProfiles);
        }

        /// <summary>
        /// Each detail is passed straight to the task generator; this method raises no event
        /// itself.
        /// </summary>
        public void DealWithUnfinishProfileDetail(List<ProfileDetail> unfinishedProfileDetails)
        {
            foreach (var updatingDetail in unfinishedProfileDetails)
            {
                _taskGenerator.Generate(updatingDetail);
            }
        }

        public void Disable()
        {
            // Removes only the non-silent handler; the GotUserPermission subscription stays.
            _updatableProfileGenerator.GenerationFinished -= OnProfileGenerationFinished;
        }

        private void OnProfileGenerationFinished(List<Profile> generated)
        {
            // In non-auto modes generated profiles are dropped here, and ProductionFinished is not
            // raised for them.
            if (_executeMode == ExecuteMode.AutoUpdate)
            {
                _logger.Info($@"The updatable profiles has generated {string.Join(", ", generated)}");
                InstallCriticalHotfixDirectly(generated);
                DealWithNormalProfiles(generated);
            }
        }

        private void DealWithNormalProfiles(List<Profile> generated)
        {
            // Every profile except critical hotfixes, which InstallCriticalHotfixDirectly already
            // accepted. For example, [critical hotfix A, critical B] leaves [B]; being alone and
            // critical, B gets a toast. [critical B, normal C] leaves two profiles, so no toast is
            // shown.
            var notifiedProfiles = generated.Where(x => x.Priority != PackagePriority.Critical || !x.IsHotfix).ToList();
            var existsCriticalProfile = notifiedProfiles.Exists(x => x.Priority == PackagePriority.Critical);
            var existsIxmeNixProfile = notifiedProfiles.Exists(x => x.ProductCode == PolicyParameter.UpdaterGuid);
            if (notifiedProfiles.Count == 1 && (existsCriticalProfile || existsIxmeNixProfile))
            {
                _logger.Info("Notify the updatable proifle.");
                _notifierGenerator.Generate(notifiedProfiles.First());
            }

            // Raised with the filtered list whether or not a toast was generated.
            ProductionFinished?.Invoke(notifiedProfiles);
        }

        private void InstallCriticalHotfixDirectly(List<Profile> generated)
        {
            var criticalHotfixes = generated.Where(x => x.Priority == PackagePriority.Critical && x.IsHotfix);
            foreach (Profile criticalHotfix in criticalHotfixes)
            {
                // Builds an Accept reply without asking the user, so the hotfix goes through the
                // same GotUserPermission path as a user acceptance.
                UserRepliedEventArgs eventArgs = new UserRepliedEventArgs(UserReply.Accept, criticalHotfix);
                if (_acceptedProfileGenerator != null)
                {
                    _acceptedProfileGenerator.Generate(eventArgs);
                    _logger.Trace($@"Install critical hotfix {criticalHotfix} directly.");
                }
                else
                {
                    _logger.Warn("Accepted profile generator is null");
                }
            }
        }

        private void SubscribeEvent()
        {
            var updatedMode = IxmeNixRegistry.GetUpdatedMode(_registry);

            // Read once at construction; changing the registry value later does not switch
            // handlers.
            if (updatedMode == UpdateMode.silent)
            {
                _logger.Trace($"TaskProducer subscribes method to generate accepted profile directly for {updatedMode} mode");
                _updatableProfileGenerator.GenerationFinished += GenerateAcceptedProfiles;
            }
            else
            {
                _logger.Trace($"TaskProducer subscribes method to generate toast for {updatedMode} mode");
                _updatableProfileGenerator.GenerationFinished += OnProfileGenerationFinished;
            }

            _logger.Trace("TaskProducer subscribes GotUserPermission event for accepted prfile generator");
            _acceptedProfileGenerator.GotUserPermission += OnUserAcceptUpdate;
        }

        private void GenerateAcceptedProfiles(List<Profile> profileToAccept)
        {
            foreach (Profile profile in profileToAccept)
            {
                // Every profile is accepted automatically; this is also how unfinished accepted
                // profiles are resumed.
                UserRepliedEventArgs eventArgs = new UserRepliedEventArgs(UserReply.Accept, profile);
                _acceptedProfileGenerator.Generate(eventArgs);
            }
        }

        private void OnUserAcceptUpdate(Profile accepted)
        {
            try
            {
                // Exceptions from task generation or from TaskCreated handlers are caught below
                // and reported through ProductionFailed, not rethrown.
                var updateTask = _taskGenerator.Generate(accepted);
                RaiseTaskGenerated(updateTask);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Generate task incorrectly.");
                ProductionFailed?.Invoke(ex);
            }
        }

        private void RaiseTaskGenerated(UpdateTask updateTask)
        {
            TaskCreated?.Invoke(updateTask);
        }
    }
}
