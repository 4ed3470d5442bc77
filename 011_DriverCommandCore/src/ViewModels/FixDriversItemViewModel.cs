using System;
using System.Collections.Generic;
using System.Linq;
using DalneLia.UI.Interface;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using NLog;

namespace DriverCommand.Core.ViewModels
{
    /// <summary>
    ///     View-model for fix driver item.
    /// </summary>
    public class FixDriversItemViewModel : ObservableRecipient
    {
        /// <summary>
        ///     Initialize an instance of <see cref="FixDriversItemViewModel" />.
        /// </summary>
        /// <param name="driverInfo">A <see cref="FixDriverInfo" /> instance.</param>
        /// <param name="dispatcher">An <see cref="IDispatcherService" /> instance.</param>
        /// <param name="logger">A <see cref="ILogger" /> instance.</param>
        public FixDriversItemViewModel(
            FixDriverInfo driverInfo,
            IDispatcherService dispatcher,
            ILogger logger)
        {
            DriverInfo = driverInfo;
            // The selection state is read back from the model, so an item created from a saved
            // FixDriverInfo starts with that stored choice.
            IsSelected = DriverInfo.IsSelected;
            _dispatcher = dispatcher;
            _logger = logger;
        }


        private bool _isSelected;
        private readonly IDispatcherService _dispatcher;
        private readonly ILogger _logger;

        /// <summary>
        ///     Gets a <see cref="FixDriverInfo" /> instance that contains to be deleted driver informations.
        /// </summary>
        public FixDriverInfo DriverInfo { get; private set; }

        /// <summary>
        ///     Gets a <see cref="DriverCategory" /> instance.
        /// </summary>
        public DriverCategory Type => DriverInfo.CategoryType;

        /// <summary>
        ///     Gets a <see cref="FixState" /> instance to indicate the fix state.
        /// </summary>
        public FixState State => DriverInfo.FixState;

        /// <summary>
        ///     Gets a list of <see cref="DeleteDriverViewModel" /> to uninstall drivers.
        /// </summary>
        public List<DeleteDriverViewModel> UninstallDriverList => DriverInfo.UninstallDriverList;

        /// <summary>
		///     Gets or sets a value indicating whether this item is selected or not.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The model is written before SetProperty so listeners reacting to the change
                // already see the same value in DriverInfo.
                DriverInfo.IsSelected = value;
                SetProperty(ref _isSelected, value);
            }
        }


        /// <summary>
        ///     The event indicates delete driver item is already finish delete drivers.
        /// </summary>
        public event Action FixDone;

        private void OnUpdatePropertyChanged()
        {
            // Runs after each single driver deletion; only when every entry reports Done is the
            // whole category marked Done, so it fires once per category at most if deletions
            // finish one at a time.
            if (UninstallDriverList.All(x => x.State == FixState.Finished))
            {
                DriverInfo.FixState = FixState.Finished;
                // FixDone is invoked without a null check, so a category reaching Done with no
                // subscriber throws here.
                FixDone();
                _dispatcher.Dispatch(() => { OnPropertyChanged(nameof(State)); });
            }
        }

        /// <summary>
        ///     Uninstall driver.
        /// </summary>
        public void UninstallDrivers()
        {
            if (UninstallDriverList.Count != 0)
            {
                foreach (var driverViewModel in DriverInfo.UninstallDriverList)
                {
                    // Handlers are attached before any deletion starts so a delete that finishes
                    // at once is still counted.
                    driverViewModel.DeleteDone += () => { OnUpdatePropertyChanged(); };
                }

                UninstallDriverList?.ForEach(x => { x.StartDelete(); });
            }
            else
            {
                // Finished, because it do not have to delete any driver.
                DriverInfo.FixState = FixState.Finished;
                // With nothing to delete, All over the empty list is true, so this completes the
                // category and raises FixDone immediately.
                OnUpdatePropertyChanged();
            }
        }
    }
}
