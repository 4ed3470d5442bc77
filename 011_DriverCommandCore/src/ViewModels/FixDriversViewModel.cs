/*
 * Builds checkable driver-category items and, when the fix command runs, matches the system
 * information's devices to installed OEM driver packages, either by INF name or by an exact
 * hardware ID set. Matches are placed under the selected categories, the selection is written to a
 * JSON file, and each selected item starts uninstalling. Item property changes re-raise
 * IsAllItemsSelected, whose getter recomputes the header checkbox and IsDriverCategorySelected.
 * Each item's FixDone event re-checks the batch, and once every item in FixDriversList is finished
 * a run-once file is created, a restart of the current executable is registered and a reboot
 * request message is sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DalneLia.Hardware.Models;
using DalneLia.UI.Interface;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Delete;
using DriverCommand.Core.Models.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using NLog;
using Formatting = Newtonsoft.Json.Formatting;
using JsonConvert = Newtonsoft.Json.JsonConvert;

namespace DriverCommand.Core.ViewModels
{
    /// <summary>
    ///     Fix driers view model that serves for deletion view.
    /// </summary>
    public class FixDriversViewModel : ObservableRecipient
    {
        /// <summary>
        ///     Initialize an instance of <see cref="FixDriversViewModel" />.
        /// </summary>
        /// <param name="statusViewModel">
        ///     A <see cref="StatusViewModel" /> instance.
        /// </param>
        /// <param name="updateChecker">
        ///     A <see cref="IUpdateCheckable" /> instance.
        /// </param>
        public FixDriversViewModel(StatusViewModel statusViewModel, IUpdateCheckable updateChecker, IDeleteTaskConsumer deleteTaskConsumerDriver, IDispatcherService dispatcher, ISystemInfo systemInfo, ILogger logger, IConnection connection, IMessenger messenger, IMachineInfo machineInfo)
        {
            _statusViewModel = statusViewModel;
            _updateChecker = updateChecker;
            _deleteTaskConsumer = deleteTaskConsumerDriver;
            _dispatcher = dispatcher;
            _systemInfo = systemInfo;
            _logger = logger;
            _connection = connection;
            _messenger = messenger;
            _machineInfo = machineInfo;
            // Runs after the field assignments because the category items are constructed with
            // _dispatcher and _logger.
            SetRelayCommand();
            SetDefaultDriverCategoryList();
        }

        private StatusViewModel _statusViewModel;
        private readonly IUpdateCheckable _updateChecker;
        private readonly IDispatcherService _dispatcher;
        private readonly ILogger _logger;
        private ISystemInfo _systemInfo;
        private IDeleteTaskConsumer _deleteTaskConsumer;
        private readonly IConnection _connection;
        private IMessenger _messenger;
        private IMachineInfo _machineInfo;
        /// <summary>
        /// Backing field for IsDriverCategorySelected; it is also written as a side effect of
        /// reading IsAllItemsSelected.
        /// </summary>
        private bool _isDriverCategorySelected;

        /// <summary>
        ///     Gets a value indicating whether it can do FixDrivers or not.
        /// </summary>
        public bool CanFixing { get; private set; } = true;

        /// <summary>
        ///     Gets a observable collection of <see cref="FixDriversItemViewModel" />.
        /// </summary>
        public ObservableCollection<FixDriversItemViewModel> DriverCategoryList { get; set; } = new ObservableCollection<FixDriversItemViewModel>();
        /// <summary>
        /// Filled by ExecuteFixDrivers with the selected items; RebootAfterFixDriver requires all
        /// of them to be finished.
        /// </summary>
        public List<FixDriversItemViewModel> FixDriversList { get; set; } = new List<FixDriversItemViewModel>();
        /// <summary>
        ///     Gets a <see cref="RelayCommand" /> to do Fix drivers.
        /// </summary>
        public RelayCommand FixDrivers { get; private set; }

        /// <summary>
        ///     Gets a <see cref="RelayCommand" /> to do select fix drivers type.
        /// </summary>
        public RelayCommand SelectFixDriversType { get; private set; }

        /// <summary>
        ///     Gets a <see cref="SystemInformation" /> instance.
        /// </summary>
        public SystemInformation Information { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether it is fixing or not.
        /// </summary>
        public bool IsFixing { get; private set; }

        /// <summary>
        ///     Gets or sets the value indicating to select fix driver category.
        /// </summary>
        public bool? IsAllItemsSelected
        {
            // Reading this also refreshes IsDriverCategorySelected, so the header state and that
            // flag stay in step.
            get => GetCheckedStatusOfHeaderCheckbox(DriverCategoryList.ToList());
            // A null from the view counts as false and clears every item.
            set => SetCheckedStatusOfChildCheckboxes(DriverCategoryList.ToList(), value);
        }

        public bool IsDriverCategorySelected
        {
            get => _isDriverCategorySelected;
            set
            {
                _isDriverCategorySelected = value;
                OnPropertyChanged(nameof(IsDriverCategorySelected));
            }
        }

        private void SetRelayCommand()
        {
            FixDrivers = new RelayCommand(ExecuteFixDrivers);

            SelectFixDriversType = new RelayCommand(ExecuteSelectFixDriversType, CanExecuteSelectFixDriversType);
        }

        private void SetDefaultDriverCategoryList()
        {
            // Items follow enum declaration order, and only values matching the listed categories
            // get an item.
            foreach (var category in Enum.GetValues(typeof(DriverCategory)))
            {
                if ((DriverCategory)category is DriverCategory.Networking ||
                    (DriverCategory)category is DriverCategory.Graphics ||
                    (DriverCategory)category is DriverCategory.Printer ||
                    (DriverCategory)category is DriverCategory.Graphics ||
                    (DriverCategory)category is DriverCategory.Pointing_Device ||
                    (DriverCategory)category is DriverCategory.MediaVideo ||
                    (DriverCategory)category is DriverCategory.SecuritySmartCard)
                {
                    var item = new FixDriversItemViewModel(
                        new FixDriverInfo { CategoryType = (DriverCategory)category },
                        _dispatcher,
                        _logger);
                    // Lets any item change, such as a checkbox toggle, refresh the header
                    // checkbox.
                    item.PropertyChanged += OnUpdatePropertyChanged;
                    DriverCategoryList.Add(item);
                }
            }
        }

        private void OnUpdatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsAllItemsSelected));
        }

        private void ExecuteFixDrivers()
        {
            try
            {
                var infInfo = _connection.LocalInfInfo;
                // A null list is only logged; the InfSupported branch below then finds no installed
                // driver for any INF name.
                if(infInfo == null)
                {
                    _logger.Trace("ExecuteFixDrivers is null");
                }
                // Used only by the hw_id branch to compare hardware ID sets.
                var systemDeviceList = _machineInfo.GetDeviceList();
                var driverResponse = _updateChecker.GetDriverDetailResponse();
                Information = _systemInfo.GetSystemInformation(driverResponse);
                var list = new List<DeleteDriverInfo>();
                foreach (var driver in Information.Devices)
                {
                    // Each INF name is matched case-insensitively against the local INF list, and
                    // only the first match is taken.
                    if (driver.Mechanism == MechanismCategory.inf)
                    {
                        for (var j = 0; j < driver.Inf.Count(); j++)
                        {
                            var info = infInfo
                                ?.FirstOrDefault(x => x.DriverName.Equals(driver.Inf[j],
                                    StringComparison.OrdinalIgnoreCase));
                            // Only published names such as oem12.inf are queued for deletion.
                            if (info != null && IsOemInfFormat(info.PublishName))
                            {
                                list.Add(new DeleteDriverInfo(
                                    info.PublishName,
                                    info.DriverName,
                                    driver.Category,
                                    MechanismCategory.inf,
                                    state: FixState.Idle)
                                );
                                _logger.Trace($"inf infPath: {info.PublishName}, driverName: {info.DriverName}.");
                            }
                        }
                    }

                    else if (driver.Mechanism == MechanismCategory.hw_id)
                    {
                        foreach (var device in systemDeviceList)
                        {
                            // Both ID sets are sorted before comparing, so order does not matter
                            // but every element and count must match, using the default
                            // case-sensitive string comparison: {B,A} matches {A,B}, while {A}
                            // does not match {A,B}.
                            if (device.HardwareIDs.OrderBy(e => e)
                                    .SequenceEqual(driver.Hw_id.OrderBy(e => e)) &&
                                IsOemInfFormat(device.Driver.InfPath))
                            {
                                list.Add(new DeleteDriverInfo(
                                    device.Driver.InfPath,
                                    device.Driver.Name,
                                    driver.Category,
                                    MechanismCategory.hw_id,
                                    state: FixState.Idle)
                                );
                                _logger.Trace($"hw_id infPath: {device.Driver.InfPath}, driverName: {device.Driver.Name}.");
                            }
                        }
                    }
                }

                // Every selected category becomes Pending and joins FixDriversList, even when no
                // deletion matched its category.
                foreach (var item in DriverCategoryList.Where(x => x.IsSelected).ToList())
                {
                    foreach (var delete in list.Where(x => x.CategoryName == item.DriverInfo.CategoryType).ToList())
                        item.DriverInfo.UninstallDriverList.Add(new DeleteDriverViewModel(
                            delete,
                            _deleteTaskConsumer,
                            _logger,
                            _connection));
                    item.DriverInfo.FixState = FixState.Pending;
                    // Each item's completion triggers the all-finished check that may lead to a
                    // reboot.
                    item.FixDone += RebootAfterFixDriver;
                    FixDriversList.Add(item);
                }

                // Saves the selected category types as an indented JSON array at
                // AppParameter.FixedDriversPath.
                var json = JsonConvert.SerializeObject(
                    DriverCategoryList.Where(x => x.IsSelected).Select(x => x.DriverInfo.CategoryType).ToList(),
                    Formatting.Indented);
                File.WriteAllText(AppParameter.FixedDriversPath, json);
                // Starts uninstalling for each item in FixDriversList.
                FixDriversList?.ForEach(x => { x.UninstallDrivers(); });

                // A new list, so a view bound to FixDriversList shows the added items.
                FixDriversList = new List<FixDriversItemViewModel>(FixDriversList);
                // Tells the view to re-read the collection and its new items.
                OnPropertyChanged(nameof(FixDriversList));
                IsFixing = true;
                OnPropertyChanged(nameof(IsFixing));
                // IsFixing is now true, so CanExecuteSelectFixDriversType returns false.
                OnPropertyChanged(nameof(SelectFixDriversType));

                // Marks fixing in the status view model and makes its CheckStatus command
                // re-evaluate whether it can run.
                _statusViewModel.IsFixing = true;
                _statusViewModel.CheckStatus.NotifyCanExecuteChanged();
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, so work already done, such as items added
                // to FixDriversList or the written file, stays as it is.
                _logger.Error($"ExecuteFixDrivers error: {e.ToString()}");
            }
        }

        private void ExecuteSelectFixDriversType()
        {
        }

        private bool CanExecuteSelectFixDriversType()
        {
            return !IsFixing;
        }

        /// <summary>
        /// Tri-state result: all items selected gives true, some gives null, none gives false. With
        /// 3 of 6 selected the result is null. An empty list gives true, because 0 equals the
        /// count.
        /// </summary>
        private bool? GetCheckedStatusOfHeaderCheckbox(List<FixDriversItemViewModel> targetCollection)
        {
            var totalCount = 0;
            bool? result = false;

            foreach (var item in targetCollection)
            {
                if (item.IsSelected)
                    totalCount++;
            }

            if (totalCount == targetCollection.Count)
                result = true;
            else if (totalCount > 0 && totalCount != targetCollection.Count)
                result = totalCount > 0 ? null : false;

            // Side effect: any selection enables the flag bound as IsDriverCategorySelected.
            IsDriverCategorySelected = totalCount != 0;
            return result;
        }


        /// <summary>
        /// Null is coerced to false before being applied to each item. An empty list leaves
        /// IsDriverCategorySelected unchanged.
        /// </summary>
        private void SetCheckedStatusOfChildCheckboxes(List<FixDriversItemViewModel> targetCollection, bool? value)
        {
            foreach (var item in targetCollection)
            {
                if (!value.HasValue)
                    value = false;
                item.IsSelected = (bool)value;
                IsDriverCategorySelected = (bool)value;
            }
        }

        /// <summary>
        /// Accepts "oem" plus one or more digits plus ".inf", ignoring case. "OEM7.INF" passes,
        /// while "oem.inf" and "usb.inf" fail, and null returns false.
        /// </summary>
        private bool IsOemInfFormat(string input)
        {
            if (input == null) return false;
            var regex = @"^oem\d+\.inf$";
            return Regex.IsMatch(input, regex, RegexOptions.IgnoreCase);
        }

        private void RebootAfterFixDriver()
        {
            // All is true for an empty list, and every item's FixDone runs this check.
            if (FixDriversList.All(x => x.State == FixState.Finished))
            {
                _logger.Debug("Close the program, REBOOT.");
                // Creates the marker file at AppParameter.RunOncePath before the restart is
                // requested.
                File.Create(AppParameter.RunOncePath);
                var currentModule = System.Diagnostics.Process.GetCurrentProcess().MainModule;
                // Registers the current executable's path with the connection for the run-once
                // restart.
                _connection.RunOnceRestart(currentModule.FileName);
                var message = new MessageAction(MessageActionType.RequestReboot);
                // Asks message recipients to handle the reboot request.
                _messenger.Send(message);
            }
        }

        /// <summary>
        ///     Disable fix drivers button.
        /// </summary>
        public void DisableFixDrivers()
        {
            // Raises the change so bindings on CanFixing update.
            CanFixing = false;
            OnPropertyChanged(nameof(CanFixing));
        }

        /// <summary>
        ///     Reset the selected status of Fix Drivers Item.
        /// </summary>
        public void ResetSelectedStatus()
        {
            // Sets every item back to selected. A null or empty list is left alone.
            if (DriverCategoryList != null && DriverCategoryList.Any())
            {
                foreach (var driverCategoryItem in DriverCategoryList)
                {
                    driverCategoryItem.IsSelected = true;
                }
            }
        }
    }
}
