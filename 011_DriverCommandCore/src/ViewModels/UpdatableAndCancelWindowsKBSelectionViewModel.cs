/*
 * Presents Windows KB view models from a shared manager in four download-priority groups
 * (ExtraHigh, High, Normal and Low), each with a tri-state select-all checkbox. The groups can be
 * shown in an updatable or a cancellable mode. Switching mode rebuilds the groups from the
 * manager's UpdatableWindowsKBs list using that mode's state filter. Afterwards, a NeedUpdate
 * change on an item re-evaluates one group header, and a State change triggers a rebuild in the
 * mode recorded in _isCancelling.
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
    public class UpdatableAndCancelWindowsKBSelectionViewModel : UpdatableAndCancelSelectionTargetViewModel
    {
        private readonly UpdatableTargetManagerViewModel _updatableDriverManager;
        /// <summary>
        /// Set by the Switch methods after each rebuild and read by the State handler, which
        /// repeats the last filter.
        /// </summary>
        private bool _isCancelling;

        /// <summary>
        /// Holds the manager's list reference from the last refresh. SetProperty raises
        /// PropertyChanged only when a different list instance is assigned.
        /// </summary>
        private List<UpdatableWindowsKBViewModel> _updatableWindowsKBs = new List<UpdatableWindowsKBViewModel>();

        public ObservableCollection<UpdatableWindowsKBViewModel> ExtraHighWinKB { get; private set; } = new ObservableCollection<UpdatableWindowsKBViewModel>();
        public ObservableCollection<UpdatableWindowsKBViewModel> HighWinKB { get; private set; } = new ObservableCollection<UpdatableWindowsKBViewModel>();
        public ObservableCollection<UpdatableWindowsKBViewModel> NormalWinKB { get; private set; } = new ObservableCollection<UpdatableWindowsKBViewModel>();
        public ObservableCollection<UpdatableWindowsKBViewModel> LowWinKB { get; private set; } = new ObservableCollection<UpdatableWindowsKBViewModel>();


        public UpdatableAndCancelWindowsKBSelectionViewModel(UpdatableTargetManagerViewModel updatableDriverManager,
            IMessenger messenger)
                : base(messenger)
        {
            _updatableDriverManager = updatableDriverManager;
        }

        public List<UpdatableWindowsKBViewModel> UpdatableWindowsKBs
        {
            get => _updatableWindowsKBs;
            set => SetProperty(ref _updatableWindowsKBs, value);
        }

        /// <summary>
        /// Reading recomputes from the current ExtraHigh group every time. Writing true checks
        /// every KB in it, while false or null clears them all.
        /// </summary>
        public bool? IsAllExtraHighSelected
        {
            get
            {
                return GetCheckedStatusOfHeaderCheckbox(ExtraHighWinKB.ToList().GetTargets<UpdatableWindowsKBViewModel>());
            }
            set
            {
                SetCheckedStatusOfChildCheckboxes(ExtraHighWinKB.ToList().GetTargets<UpdatableWindowsKBViewModel>(), value);
            }
        }

        public bool? IsAllHighSelected
        {
            get => GetCheckedStatusOfHeaderCheckbox(HighWinKB.ToList().GetTargets<UpdatableWindowsKBViewModel>());
            set
            {
                SetCheckedStatusOfChildCheckboxes(HighWinKB.ToList().GetTargets<UpdatableWindowsKBViewModel>(), value);
            }
        }

        public bool? IsAllNormalSelected
        {
            get => GetCheckedStatusOfHeaderCheckbox(NormalWinKB.ToList().GetTargets<UpdatableWindowsKBViewModel>());
            set
            {
                SetCheckedStatusOfChildCheckboxes(NormalWinKB.ToList().GetTargets<UpdatableWindowsKBViewModel>(), value);
            }
        }

        public bool? IsAllLowSelected
        {
            get => GetCheckedStatusOfHeaderCheckbox(LowWinKB.ToList().GetTargets<UpdatableWindowsKBViewModel>());
            set
            {
                SetCheckedStatusOfChildCheckboxes(LowWinKB.ToList().GetTargets<UpdatableWindowsKBViewModel>(), value);
            }
        }

        /// <summary>
        /// Updatable mode keeps KBs in NoVersion, Idle or Failed.
        /// </summary>
        public override void SwitchToUpdatableTargets(bool needRegisterPropertyChangedEvent = true)
        {
            RefreshTargetList(needRegisterPropertyChangedEvent, new List<UpdateState>() { UpdateState.NoVersion, UpdateState.Idle, UpdateState.Failed });
            _isCancelling = false;
        }

        /// <summary>
        /// Cancellable mode keeps only ReadyToInstall KBs. This is narrower than the driver view
        /// model, which also keeps Downloading and Installing.
        /// </summary>
        public override void SwitchToCancellableTargets(bool needRegisterPropertyChangedEvent = true)
        {
            RefreshTargetList(needRegisterPropertyChangedEvent, new List<UpdateState>() { UpdateState.ReadyToInstall });
            _isCancelling = true;
        }

        protected override void RefreshTargetList(bool needRegisterPropertyChangedEvent, List<UpdateState> filterCondition)
        {
            List<UpdatableWindowsKBViewModel> winkbs = _updatableDriverManager.UpdatableWindowsKBs;
            // Subscription adds up: each call with true attaches one more handler per KB, so the
            // rebuild started from the State handler passes false.
            if (needRegisterPropertyChangedEvent)
            {
                foreach (var winKBVM in winkbs)
                {
                    winKBVM.PropertyChanged += OnUpdateTargetPresentationPropertyChanged;
                }
            }

            UpdatableWindowsKBs = winkbs;

            // Keeps KBs whose State is in the filter, sorts them by Name and groups them by
            // WindowsKB.Priority cast to KBDownloadPriority. GroupBy keeps element order, so each
            // group stays name-sorted. Example: in cancellable mode, ReadyToInstall KBs Z and C at
            // High give {High: [C, Z]}.
            Dictionary<KBDownloadPriority, List<UpdatableWindowsKBViewModel>> winkbDict = UpdatableWindowsKBs.Where((x) =>
            {
                return filterCondition.Contains(x.State);
            }).OrderBy((x) =>
            {
                return x.Name;
            }).GroupBy((winKB) =>
            {
                return (KBDownloadPriority)winKB.WindowsKB.Priority;
            }).ToDictionary(g => g.Key, g => g.ToList());

            // Each group is replaced by a new collection, so the explicit notifications below are
            // required. Priority values other than the four named ones fall into no group.
            ExtraHighWinKB = GetWindowsKBListFromDictByPriority(winkbDict, KBDownloadPriority.ExtraHigh);
            HighWinKB = GetWindowsKBListFromDictByPriority(winkbDict, KBDownloadPriority.High);
            NormalWinKB = GetWindowsKBListFromDictByPriority(winkbDict, KBDownloadPriority.Normal);
            LowWinKB = GetWindowsKBListFromDictByPriority(winkbDict, KBDownloadPriority.Low);

            OnPropertyChanged("ExtraHighWinKB");
            OnPropertyChanged("HighWinKB");
            OnPropertyChanged("NormalWinKB");
            OnPropertyChanged("LowWinKB");
        }

        protected override void OnUpdateTargetPresentationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is UpdatableWindowsKBViewModel winKBPresentation)
            {
                // A checkbox change in one KB affects only its own group's header, so only that
                // header property is raised.
                if (e.PropertyName == "NeedUpdate")
                {
                    switch ((KBDownloadPriority)winKBPresentation.WindowsKB.Priority)
                    {
                        case KBDownloadPriority.ExtraHigh:
                            OnPropertyChanged("IsAllExtraHighSelected");
                            break;
                        case KBDownloadPriority.High:
                            OnPropertyChanged("IsAllHighSelected");
                            break;
                        case KBDownloadPriority.Normal:
                            OnPropertyChanged("IsAllNormalSelected");
                            break;
                        case KBDownloadPriority.Low:
                            OnPropertyChanged("IsAllLowSelected");
                            break;
                    }
                }
                else if (e.PropertyName == "State")
                {
                    // A KB whose state changes, for example from ReadyToInstall to Downloading
                    // while cancelling, stops matching the filter. Rebuilding in the current mode
                    // removes it from view, and false avoids duplicate subscriptions.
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
        /// A priority with no matching KBs yields an empty collection, so the group properties stay
        /// non-null after a refresh.
        /// </summary>
        private ObservableCollection<UpdatableWindowsKBViewModel> GetWindowsKBListFromDictByPriority(Dictionary<KBDownloadPriority, List<UpdatableWindowsKBViewModel>> dict,
            KBDownloadPriority severity)
        {
            return dict.ContainsKey(severity) ? new ObservableCollection<UpdatableWindowsKBViewModel>(dict[severity]) : new ObservableCollection<UpdatableWindowsKBViewModel>();
        }
    }
}
