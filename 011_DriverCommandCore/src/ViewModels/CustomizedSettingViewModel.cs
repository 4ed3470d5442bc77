/*
 * Lets the user build a customized IT setting and save it as a signed config file. The constructor
 * fills the option lists from the enums and then loads the built-in defaults into them, so the
 * lists must exist before the defaults are applied. Selection changes on category and severity
 * items flow through OnUpdatePropertyChanged into ArrangeProperties. That method copies the UI
 * choices into the private fields that CanExecuteSaveSetting checks and CreateCustomSetting packs.
 * Saving serializes the setting, adds a creation time and a signature, writes a new timestamped
 * file and hands its path to SettingsViewModel.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Encryptor;
using DriverCommand.Core.Models.Settings;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;

namespace DriverCommand.Core.ViewModels
{
    /// <summary>
    /// Holds the editable choices for a customized setting and exposes SaveSetting and
    /// DefaultSetting commands for a view to bind.
    /// </summary>
    public class CustomizedSettingViewModel : ObservableRecipient
    {
        private readonly ILogger _logger;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Provides the initial Type and signs the config text before it is written.
        /// </summary>
        private readonly IPovidableITSettingTypeForEncryptor _encryptor;
        /// <summary>
        /// Receives the path of each newly written config so it can apply the customized setting.
        /// </summary>
        private readonly SettingsViewModel _settingsViewModel;

        private AutomaticCheckFrequency _autoCheckFrequency;
        private UpdateBehavior _updateBehavior;
        private int? _customDayItem;
        private int? _customDateItem;
        private TimeSpan? _customTimeSpan;

        public IList<SeverityInfo> CustomSeveritys { get; set; } = new List<SeverityInfo>();

        public IList<CategoryInfo> CustomCategorys { get; set; } = new List<CategoryInfo>();

        public IList<int> CustomDates { get; set; } = new List<int>();

        /// <summary>
        /// Inverted into AppBehaviorSetting.IsPauseDisabled each time ArrangeProperties runs.
        /// </summary>
        public bool AllowPause { get; set; } = true;

        public CustomizedSettingViewModel(ILogger logger, IFileSystem fileSystem, IPovidableITSettingTypeForEncryptor encryptor, SettingsViewModel settingsViewModel)
        {
            _logger = logger;
            _fileSystem = fileSystem;
            _encryptor = encryptor;
            _settingsViewModel = settingsViewModel;

            Type = _encryptor.Type;
            _logger.Trace($"Initialize constructor, rsa's Type = {Type}");

            // Computing the path here also creates the settings folder; the path is recomputed
            // with a fresh timestamp on every save.
            CustomSettingPath = UpdateCustomSettingPath();
            SetupRelayCommand();
            // SetDefaultProperties must run before GetDefaultSetting, which indexes the frequency
            // and behavior lists and walks the category and severity items built here.
            SetDefaultProperties();
            GetDefaultSetting();
        }
        #region Commands
        public RelayCommand SaveSetting { get; private set; }

        public RelayCommand DefaultSetting { get; private set; }
        #endregion

        #region Properties
        public string CustomSettingPath { get; private set; }

        /// <summary>
        /// Entry i is the enum value whose underlying number is i, which CanExecuteSaveSetting's
        /// fixed indexes and GetDefaultSetting's cast-to-int lookups rely on.
        /// </summary>
        public IList<AutomaticCheckFrequency> CustomAutomaticCheckFrequencys { get; set; }

        public AutomaticCheckFrequency AutoCheckFrequency
        {
            get
            {
                return _autoCheckFrequency;
            }
            set
            {
                _autoCheckFrequency = value;
                OnPropertyChanged(nameof(AutoCheckFrequency));
                // Notifying SaveSetting's can-execute change tells bound views to query the command again;
                // anything that affects CanExecuteSaveSetting should raise it.
                SaveSetting?.NotifyCanExecuteChanged();
            }
        }

        public ITSettingType Type { get; set; }

        public IList<UpdateBehavior> CustomUpdateBehaviors { get; set; }

        /// <summary>
        /// Unlike the schedule setters this one does not refresh SaveSetting, since
        /// CanExecuteSaveSetting never reads UpdateBehavior.
        /// </summary>
        public UpdateBehavior UpdateBehavior
        {
            get
            {
                return _updateBehavior;
            }
            set
            {
                _updateBehavior = value;
                OnPropertyChanged(nameof(UpdateBehavior));
            }
        }

        public IList<int> CustomDays { get; set; }

        public int? CustomDayItem
        {
            get
            {
                return _customDayItem;
            }
            set
            {
                _customDayItem = value;
                OnPropertyChanged(nameof(CustomDayItem));
                SaveSetting?.NotifyCanExecuteChanged();
            }
        }

        public int? CustomDateItem
        {
            get
            {
                return _customDateItem;
            }
            set
            {
                _customDateItem = value;
                OnPropertyChanged(nameof(CustomDateItem));
                SaveSetting?.NotifyCanExecuteChanged();
            }
        }

        public TimeSpan? CustomTime
        {
            get
            {
                return _customTimeSpan;
            }
            set
            {
                _customTimeSpan = value;
                OnPropertyChanged(nameof(CustomTime));
                SaveSetting?.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Drives a tri-state header checkbox over CustomCategorys only; CustomSeveritys is not
        /// affected by it.
        /// </summary>
        public bool? IsAllItemsSelected
        {
            get
            {
                return GetCheckedStatusOfHeaderCheckbox(CustomCategorys);
            }
            set
            {
                SetCheckedStatusOfChildCheckboxes(CustomCategorys, value);
            }
        }

        /// <summary>
        /// AppBehaviorSetting, Category, Severity, Day and Time hold the arranged values written to
        /// the file; Category and Severity stay null until ArrangeProperties first runs, which
        /// keeps saving disabled until then.
        /// </summary>
        private AppBehavior AppBehaviorSetting { get; set; }

        private IList<DriverCategory> Category { get; set; }

        private IList<DriverSeverity> Severity { get; set; }

        private int? Day { get; set; }

        private string Time { get; set; }
        #endregion

        private void SetupRelayCommand()
        {
            SaveSetting = new RelayCommand(ExecuteSaveSetting, CanExecuteSaveSetting);
            DefaultSetting = new RelayCommand(ExecuteDefaultSetting, CanExecuteDefaultSetting);
        }
        #region Save Setting

        /// <summary>
        /// Saving needs at least one selected category and one selected severity. The frequency at
        /// list index 2 also needs a date and a time, index 1 needs a day and a time, and index 0
        /// needs nothing more; any other frequency returns false. Example: index 1 with
        /// CustomDayItem 3 but no CustomTime gives false.
        /// </summary>
        private bool CanExecuteSaveSetting()
        {
            if (Severity != null && Category != null && Severity.Count > 0 && Category.Count > 0)
            {
                if (AutoCheckFrequency == CustomAutomaticCheckFrequencys[2])
                {
                    if (CustomDateItem.HasValue)
                    {
                        if (CustomTime.HasValue)
                        {
                            return true;
                        }
                    }
                }
                else if (AutoCheckFrequency == CustomAutomaticCheckFrequencys[1])
                {
                    if (CustomDayItem.HasValue)
                    {
                        if (CustomTime.HasValue)
                        {
                            return true;
                        }
                    }
                }
                else if (AutoCheckFrequency == CustomAutomaticCheckFrequencys[0])
                {
                    return true;
                }
            }
            return false;
        }

        private void ExecuteSaveSetting()
        {
            // ArrangeProperties runs first so the file reflects the current UI selections, and the
            // file must be written before ChangeITSetting hands its path on.
            ArrangeProperties();
            ITSetting settings = CreateCustomSetting();
            CreateConfigFile(settings);
            ChangeITSetting();
            _logger.Debug("Execute SaveSetting successful.");
        }

        private ITSetting CreateCustomSetting()
        {
            // The stored Type is always Customized here, whatever the Type property holds.
            return new ITSetting()
            {
                AutoCheckFrequency = AutoCheckFrequency,
                UpdateBehavior = UpdateBehavior,
                Category = Category,
                Severity = Severity,
                Day = Day,
                Time = Time,
                AppBehavior = AppBehaviorSetting,
                Type = ITSettingType.Customized
            };
        }

        private void CreateConfigFile(ITSetting setting)
        {
            string config = JsonConvert.SerializeObject(setting);
            // Drops the closing brace of the serialized JSON and appends a UTC created_time field
            // before closing it again, so the serialized text must end in '}'. For {"A":1} the
            // result is {"A":1, "created_time": "yyyy-MM-dd HH:mm:ss"} with the time filled in.
            config = $"{config.Substring(0, config.Length - 1)}, \"created_time\": \"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss}\"}}";
            // The signature covers the text including created_time and is appended directly after
            // the closing brace, with no separator.
            string sign = _encryptor.Sign(config);
            config += sign;
            if (!_fileSystem.File.Exists(CustomSettingPath))
            {
                CreateDirectory(PathParameter.ITSettingsFolderPath);
            }
            // A new local-time path is taken for every save, so each save writes a separate file;
            // two saves within the same second share a name and the second overwrites the first.
            CustomSettingPath = UpdateCustomSettingPath();
            _fileSystem.File.WriteAllText(CustomSettingPath, config);
        }

        private void CreateDirectory(string folderPath)
        {
            if (!_fileSystem.Directory.Exists(folderPath))
            {
                _fileSystem.Directory.CreateDirectory(folderPath);
            }
        }

        private string UpdateCustomSettingPath()
        {
            CreateDirectory(PathParameter.ITSettingsFolderPath);
            // The name is CustomSettingFullPath, then a space (the format text after the colon
            // starts with one), then the local time as yyyyMMddHHmmss, then .config.
            return PathParameter.CustomSettingFullPath + $"{ DateTime.Now: yyyyMMddHHmmss}.config";
        }
        #endregion
        #region Default Setting

        private bool CanExecuteDefaultSetting()
        {
            return true;
        }

        private void ExecuteDefaultSetting()
        {
            GetDefaultSetting();
            _logger.Debug("Execute DefaultSetting successful.");
        }

        /// <summary>
        /// Resets the view to ITSetting's built-in defaults: frequency and behavior are looked up
        /// by their enum numbers, the schedule fields are cleared, and the default categories and
        /// severities are ticked.
        /// </summary>
        private void GetDefaultSetting()
        {
            ITSetting defaultSetting = ITSetting.GetDefaultSetting();
            // Using the enum's int value as a list index relies on the values running 0, 1, 2 and
            // so on without gaps, as SetDefaultCustomAutomaticCheckFrequencys builds them.
            AutoCheckFrequency = CustomAutomaticCheckFrequencys[(int)defaultSetting.AutoCheckFrequency];
            UpdateBehavior = CustomUpdateBehaviors[(int)defaultSetting.UpdateBehavior];
            AppBehaviorSetting = defaultSetting.AppBehavior;
            // Clearing these through the properties also raises change notifications and refreshes
            // SaveSetting.
            CustomTime = default(TimeSpan?);
            CustomDayItem = default(int?);
            CustomDateItem = default(int?);
            Type = ITSettingType.Customized;

            CheckCategoryIsSelected(defaultSetting);
            CheckSeverityIsSelected(defaultSetting);

            _logger.Debug("Get default setting seccessful.");
        }
        #endregion
        #region Common Method(Save or Default)

        private void ArrangeProperties()
        {
            ArrangeDayAndTime();
            ArrangeCategory();
            ArrangeSeverity();
            ArrangeAppBehavior();
        }

        private void ArrangeAppBehavior()
        {
            // Sets the flag on the object held in AppBehaviorSetting, which came from
            // ITSetting.GetDefaultSetting.
            AppBehaviorSetting.IsPauseDisabled = !AllowPause;
        }

        private void ArrangeCategory()
        {
            // Takes the names of the selected items only; with nothing selected the list is empty,
            // which CanExecuteSaveSetting treats as not savable.
            Category = CustomCategorys
                .Where(x => x.IsSelected)
                .Select(x => x.CategoryName)
                .ToList();
        }

        private void ArrangeSeverity()
        {
            Severity = CustomSeveritys
                .Where(x => x.IsSelected)
                .Select(x => x.SeverityName)
                .ToList();
        }

        private void SetDefaultProperties()
        {
            CustomAutomaticCheckFrequencys = SetDefaultCustomAutomaticCheckFrequencys();
            CustomUpdateBehaviors = SetDefaultCustomUpdateBehaviors();
            CustomCategorys = SetDefaultCustomCategory();
            CustomSeveritys = SetDefaultCustomSeverity();
            CustomDays = SetDefaultCustomDays();
            CustomDates = SetDefaultCustomDates();
            _logger.Trace("Finished to set Default properties.");
        }

        /// <summary>
        /// Only marks matching items as selected; items that are already selected stay selected, so
        /// DefaultSetting does not clear extra choices.
        /// </summary>
        private void CheckCategoryIsSelected(ITSetting defaultSetting)
        {
            foreach (var customCategory in CustomCategorys)
            {
                if (defaultSetting.Category.Contains(customCategory.CategoryName))
                {
                    customCategory.IsSelected = true;
                }
            }
            _logger.Trace("Finished to check category.");
        }

        private void CheckSeverityIsSelected(ITSetting defaultSetting)
        {
            foreach (var customSeverity in CustomSeveritys)
            {
                if (defaultSetting.Severity.Contains(customSeverity.SeverityName))
                {
                    customSeverity.IsSelected = true;
                }
            }
            _logger.Trace("Finished to check severity.");
        }
        #endregion
        #region SettingsViewModel

        private void ChangeITSetting()
        {
            _logger.Debug("Execute function named ChangeITSettings in SettingsViewModel");
            // CustomSettingPath was updated in CreateConfigFile, so this passes the path of the
            // file just written.
            _settingsViewModel.TryToChangeITSettings(CustomSettingPath, true);
        }
        #endregion

        private List<CategoryInfo> SetDefaultCustomCategory()
        {
            var categorys = new List<CategoryInfo>();

            // One item per enum name, cast from its position, so this also relies on enum values 0
            // to n-1.
            for (var i = 0; i < Enum.GetNames(typeof(DriverCategory)).Length; i++)
            {
                var newCategory = new CategoryInfo() { CategoryName = (DriverCategory)i };
                // Each item's change notification re-runs OnUpdatePropertyChanged, which keeps
                // Category and Severity in step with the checkboxes.
                newCategory.PropertyChanged += OnUpdatePropertyChanged;
                categorys.Add(newCategory);
            }
            return categorys;
        }

        private List<SeverityInfo> SetDefaultCustomSeverity()
        {
            var severitys = new List<SeverityInfo>();

            for (var i = 0; i < Enum.GetNames(typeof(DriverSeverity)).Length; i++)
            {
                var newSeverity = new SeverityInfo() { SeverityName = (DriverSeverity)i };
                newSeverity.PropertyChanged += OnUpdatePropertyChanged;
                severitys.Add(newSeverity);
            }
            return severitys;
        }

        private List<int> SetDefaultCustomDays()
        {
            var days = new List<int>();

            // Weekly day choices are 0 to 6.
            for (var i = 0; i < 7; i++)
            {
                days.Add(i);
            }
            return days;
        }

        private List<int> SetDefaultCustomDates()
        {
            var dates = new List<int>();

            // Monthly date choices are 1 to 31.
            for (var i = 1; i <= 31; i++)
            {
                dates.Add(i);
            }
            return dates;
        }

        private List<AutomaticCheckFrequency> SetDefaultCustomAutomaticCheckFrequencys()
        {
            var checks = new List<AutomaticCheckFrequency>();

            for (var i = 0; i < Enum.GetNames(typeof(AutomaticCheckFrequency)).Length; i++)
            {
                checks.Add((AutomaticCheckFrequency)i);
            }
            return checks;
        }

        private List<UpdateBehavior> SetDefaultCustomUpdateBehaviors()
        {
            var updates = new List<UpdateBehavior>();

            for (var i = 0; i < Enum.GetNames(typeof(UpdateBehavior)).Length; i++)
            {
                updates.Add((UpdateBehavior)i);
            }
            return updates;
        }

        /// <summary>
        /// Re-raises the list and header notifications, rebuilds the arranged values and
        /// re-evaluates SaveSetting whenever any category or severity item changes.
        /// </summary>
        private void OnUpdatePropertyChanged()
        {
            OnPropertyChanged(nameof(CustomCategorys));
            OnPropertyChanged(nameof(CustomSeveritys));
            OnPropertyChanged(nameof(IsAllItemsSelected));
            ArrangeProperties();
            SaveSetting?.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// Manual clears Day and Time. Any other frequency stores CustomTime as text, so 8 h 30 min
        /// gives "08:30:00". Day then comes from CustomDayItem for Weekly or from CustomDateItem
        /// for Monthly; for any other frequency Day keeps its earlier value.
        /// </summary>
        private void ArrangeDayAndTime()
        {
            if (AutoCheckFrequency == AutomaticCheckFrequency.Manual)
            {
                Day = default(int?);
                Time = default(string);
                return;
            }
            Time = CustomTime?.ToString();
            if (AutoCheckFrequency == AutomaticCheckFrequency.Weekly)
            {
                Day = CustomDayItem;
            }
            else if (AutoCheckFrequency == AutomaticCheckFrequency.Monthly)
            {
                Day = CustomDateItem;
            }
        }

        /// <summary>
        /// Returns true when every item is selected, false when none is, and null when some are.
        /// Example: 3 of 5 selected gives null. An empty list counts as all selected and gives
        /// true.
        /// </summary>
        private bool? GetCheckedStatusOfHeaderCheckbox(IList<CategoryInfo> targetCollection)
        {
            int checkedNumber = 0;
            bool? isChecked = false;
            foreach (var item in targetCollection)
            {
                if (item.IsSelected == true)
                {
                    checkedNumber++;
                }
            }
            if (checkedNumber == targetCollection.Count)
            {
                isChecked = true;
            }
            else if (checkedNumber != targetCollection.Count)
            {
                isChecked = checkedNumber > 0 ? default(bool?) : false;
            }
            return isChecked;
        }

        private void SetCheckedStatusOfChildCheckboxes(IList<CategoryInfo> targetCollection, bool? value)
        {
            foreach (var item in targetCollection)
            {
                // A null value is treated as false, so setting the header to null clears every
                // item.
                if (value == null)
                {
                    value = false;
                }
                item.IsSelected = (bool)value;
            }
        }
    }
}
