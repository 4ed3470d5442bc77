/*
 * Presents driver view models from a shared manager in three severity groups (urgent, recommended
 * and optional), each with a tri-state select-all checkbox. The groups can be shown in an
 * updatable mode or a cancellable mode. A Switch call picks that mode's states and rebuilds the
 * groups, subscribing to each driver's PropertyChanged when asked. After that, a NeedUpdate change
 * refreshes one group's header, and a State change rebuilds every group in the mode held by
 * _isCancelling.
 */
using CommunityToolkit.Mvvm.Messaging;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.ViewModels.UpdateComponents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace DriverCommand.Core.ViewModels
{
    public class UpdatableAndCancelDriverSelectionViewModel : UpdatableAndCancelSelectionTargetViewModel
    {
        private readonly UpdatableTargetManagerViewModel _updatableDriverManager;
        /// <summary>
        /// Records which Switch method ran last, so that a driver's State change rebuilds the lists
        /// with the same filter.
        /// </summary>
        private bool _isCancelling;

        /// <summary>
        /// Holds the manager's list reference from the last refresh. SetProperty raises a change
        /// only when a different list instance is assigned.
        /// </summary>
        private List<UpdatableDriverViewModel> _updatableDrivers = new List<UpdatableDriverViewModel>();

        public ObservableCollection<UpdatableDriverViewModel> UrgentDrivers { get; private set; } = new ObservableCollection<UpdatableDriverViewModel>();
        public ObservableCollection<UpdatableDriverViewModel> RecommendDrivers { get; private set; } = new ObservableCollection<UpdatableDriverViewModel>();
        public ObservableCollection<UpdatableDriverViewModel> OptionalDrivers { get; private set; } = new ObservableCollection<UpdatableDriverViewModel>();

        public UpdatableAndCancelDriverSelectionViewModel(UpdatableTargetManagerViewModel updatableDriverManager,
            IMessenger messenger)
                : base(messenger)
        {
            _updatableDriverManager = updatableDriverManager;
        }

        public List<UpdatableDriverViewModel> UpdatableDrivers
        {
            get => _updatableDrivers;
            set => SetProperty(ref _updatableDrivers, value);
        }

        /// <summary>
        /// The getter recomputes from the current urgent group on every read: all checked gives
        /// true, some gives null and none gives false. Setting true checks every urgent driver,
        /// while false or null clears them all.
        /// </summary>
        public bool? IsAllUrgentSelected
        {
            get
            {
                return GetCheckedStatusOfHeaderCheckbox(UrgentDrivers.ToList().GetTargets<UpdatableDriverViewModel>());
            }
            set
            {
                SetCheckedStatusOfChildCheckboxes(UrgentDrivers.ToList().GetTargets<UpdatableDriverViewModel>(), value);
            }
        }

        public bool? IsAllRecommendSelected
        {
            get => GetCheckedStatusOfHeaderCheckbox(RecommendDrivers.ToList().GetTargets<UpdatableDriverViewModel>());
            set
            {
                SetCheckedStatusOfChildCheckboxes(RecommendDrivers.ToList().GetTargets<UpdatableDriverViewModel>(), value);
            }
        }

        public bool? IsAllOptionalSelected
        {
            get => GetCheckedStatusOfHeaderCheckbox(OptionalDrivers.ToList().GetTargets<UpdatableDriverViewModel>());
            set
            {
                SetCheckedStatusOfChildCheckboxes(OptionalDrivers.ToList().GetTargets<UpdatableDriverViewModel>(), value);
            }
        }

        /// <summary>
        /// Updatable mode shows drivers in NoVersion, Idle or Failed. Cancellable mode shows
        /// ReadyToInstall, Downloading or Installing.
        /// </summary>
        public override void SwitchToUpdatableTargets(bool needRegisterPropertyChangedEvent = true)
        {
            RefreshTargetList(needRegisterPropertyChangedEvent, new List<UpdateState>() { UpdateState.NoVersion, UpdateState.Idle, UpdateState.Failed });
            _isCancelling = false;
        }

        public override void SwitchToCancellableTargets(bool needRegisterPropertyChangedEvent = true)
        {
            RefreshTargetList(needRegisterPropertyChangedEvent, new List<UpdateState>() { UpdateState.ReadyToInstall, UpdateState.Downloading, UpdateState.Installing });
            _isCancelling = true;
        }

        protected override void RefreshTargetList(bool needRegisterPropertyChangedEvent, List<UpdateState> filterCondition)
        {
            List<UpdatableDriverViewModel> drivers = _updatableDriverManager.UpdatableDrivers;
            // Each call with true adds another handler to the same drivers, so the rebuilds
            // started from the State handler pass false.
            if (needRegisterPropertyChangedEvent)
            {
                foreach (var driverVM in drivers)
                {
                    driverVM.PropertyChanged += OnUpdateTargetPresentationPropertyChanged;
                }
            }

            UpdatableDrivers = drivers;

            // Filters by the mode's states, sorts by Name, then groups by Priority cast to
            // DriverSeverity. GroupBy keeps source order, so each group stays name-sorted.
            // Example: in updatable mode, Idle drivers B and A at HIGH plus a Downloading driver
            // give {HIGH: [A, B]}.
            Dictionary<DriverSeverity, List<UpdatableDriverViewModel>> driverDict = UpdatableDrivers.Where((x) =>
            {
                return filterCondition.Contains(x.State);
            }).OrderBy((x) =>
            {
                return x.Name;
            }).GroupBy((driver) =>
            {
                return (DriverSeverity)driver.Driver.Priority;
            }).ToDictionary(g => g.Key, g => g.ToList());

            // Each group gets a fresh collection, so the three notifications below are needed for
            // bindings to see the new instances. Priorities other than HIGH, MEDIUM and LOW land
            // in no group.
            UrgentDrivers = GetDriverListFromDictBySeverity(driverDict, DriverSeverity.HIGH);
            RecommendDrivers = GetDriverListFromDictBySeverity(driverDict, DriverSeverity.MEDIUM);
            OptionalDrivers = GetDriverListFromDictBySeverity(driverDict, DriverSeverity.LOW);

            OnPropertyChanged("UrgentDrivers");
            OnPropertyChanged("RecommendDrivers");
            OnPropertyChanged("OptionalDrivers");
        }

        protected override void OnUpdateTargetPresentationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is UpdatableDriverViewModel driverPresentation)
            {
                // After a checkbox change, only the header of that driver's own severity group is
                // re-evaluated.
                if (e.PropertyName == "NeedUpdate")
                {
                    switch ((DriverSeverity)driverPresentation.Driver.Priority)
                    {
                        case DriverSeverity.HIGH:
                            OnPropertyChanged("IsAllUrgentSelected");
                            break;
                        case DriverSeverity.MEDIUM:
                            OnPropertyChanged("IsAllRecommendSelected");
                            break;
                        case DriverSeverity.LOW:
                            OnPropertyChanged("IsAllOptionalSelected");
                            break;
                    }
                }
                else if (e.PropertyName == "State")
                {
                    // A driver moving, for example, from Idle to Downloading in updatable mode no
                    // longer matches the filter. The rebuild in the current mode drops it, and
                    // passing false avoids subscribing again.
                    if (_isCancelling)
                    {
                        SwitchToCancellableTargets(false);
                    }
                    else
                    {
                        SwitchToUpdatableTargets(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty collection for a severity with no matching drivers, so the group
        /// properties are never null after a refresh.
        /// </summary>
        private ObservableCollection<UpdatableDriverViewModel> GetDriverListFromDictBySeverity(Dictionary<DriverSeverity, List<UpdatableDriverViewModel>> dict,
            DriverSeverity severity)
        {
            return dict.ContainsKey(severity) ? new ObservableCollection<UpdatableDriverViewModel>(dict[severity]) : new ObservableCollection<UpdatableDriverViewModel>();
        }
    }
}
