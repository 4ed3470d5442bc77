/*
 * Holds one settings record that Json.NET reads and writes with snake_case keys, with enum values
 * written as their names. GetDefaultSetting builds the starting record. It selects every driver
 * severity, driver category and KB priority but no KB category, so its ShouldUpdateWindowsKB is
 * false. Equals compares the values field by field, and lists by their contents in order. ToString
 * returns the record's JSON form.
 */
namespace DriverCommand.Core.Models.Settings
{
    using IxmeNix.Kernel;
    using DriverCommand.Core.Kernel.Enumeration;
    using DriverCommand.Core.Models.Utilities;
    using CommunityToolkit.Mvvm.Input;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    public class ITSetting
    {
        [JsonProperty(PropertyName = "auto_check_frequency")]
        [JsonConverter(typeof(StringEnumConverter))]
        public AutomaticCheckFrequency AutoCheckFrequency { get; set; }

        [JsonProperty(PropertyName = "update_behavior")]
        [JsonConverter(typeof(StringEnumConverter))]
        public UpdateBehavior UpdateBehavior { get; set; }

        [JsonProperty(PropertyName = "severity", ItemConverterType = typeof(StringEnumConverter))]
        public IList<DriverSeverity> Severity { get; set; }

        [JsonProperty(PropertyName = "category", ItemConverterType = typeof(StringEnumConverter))]
        public IList<DriverCategory> Category { get; set; }

        [JsonProperty(PropertyName = "windows_kb_severity", ItemConverterType = typeof(StringEnumConverter))]
        public IList<KBDownloadPriority> WindowsKBSeverity { get; set; }

        [JsonProperty(PropertyName = "windows_kb_category", ItemConverterType = typeof(StringEnumConverter))]
        public IList<KBCategory> WindowsKBCategory { get; set; }

        [JsonProperty(PropertyName = "day")]
        public int? Day { get; set; }

        [JsonProperty(PropertyName = "time")]
        public string Time { get; set; }

        /// <summary>
        /// Computed from AutoCheckFrequency on each read and left out of the JSON, yet Equals still
        /// compares it.
        /// </summary>
        [JsonIgnore]
        public ServiceType ServiceType => EnumToServiceTypeHelper.GetServiceType(this.AutoCheckFrequency);

        /// <summary>
        /// 设置 使用app的一些行为
        /// </summary>
        [JsonProperty(PropertyName = "app_behavior")]
        public AppBehavior AppBehavior
        {
            get
            {
                return _appBehavior;
            }
            set
            {
                // An assigned null, including a JSON null, becomes a fresh AppBehavior. A record
                // whose setter never ran still reads null, because the backing field has no
                // initializer.
                this._appBehavior = value ?? new AppBehavior();
            }
        }

        [JsonProperty(PropertyName = "type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ITSettingType Type { get; set; }

        /// <summary>
        /// Json.NET keeps this initializer when the key is absent, so older JSON without
        /// "is_local_time" loads as local time.
        /// </summary>
        [JsonProperty(PropertyName = "is_local_time")]
        public bool IsLocalTime { get; set; } = true;

        /// <summary>
        /// Only GetDefaultSetting sets this to true, and deserialized records stay false. Equals
        /// ignores it, so a default record equals a loaded copy with the same values.
        /// </summary>
        [JsonIgnore]
        public bool IsDefault { get; private set; }

        private AppBehavior _appBehavior;
        
        public static ITSetting GetDefaultSetting()
        {
            return new ITSetting()
            {
                AutoCheckFrequency = AutomaticCheckFrequency.Daily,
                UpdateBehavior = UpdateBehavior.AutoUpdate,
                Severity = Enum.GetValues(typeof(DriverSeverity)).Cast<DriverSeverity>().ToList(),
                Category = Enum.GetValues(typeof(DriverCategory)).Cast<DriverCategory>().ToList(),
                WindowsKBSeverity = Enum.GetValues(typeof(KBDownloadPriority)).Cast<KBDownloadPriority>().ToList(),
                WindowsKBCategory = new List<KBCategory>(),
                IsLocalTime = true,
                AppBehavior = new AppBehavior(),
                Type = ITSettingType.DCU,
                IsDefault = true
            };
        }

        public override bool Equals(object obj)
        {
            if(obj is ITSetting itSetting)
            {
                // The lists are compared by their contents, so two settings loaded separately
                // with equal contents are equal.
                return
                    this.AutoCheckFrequency == itSetting.AutoCheckFrequency &&
                    this.UpdateBehavior == itSetting.UpdateBehavior &&
                    ListEquals(Severity, itSetting.Severity) &&
                    ListEquals(Category, itSetting.Category) &&
                    ListEquals(WindowsKBSeverity, itSetting.WindowsKBSeverity) &&
                    ListEquals(WindowsKBCategory, itSetting.WindowsKBCategory) &&
                    this.Day == itSetting.Day &&
                    this.Time == itSetting.Time &&
                    this.ServiceType == itSetting.ServiceType &&
                    EqualityComparer<AppBehavior>.Default.Equals(this.AppBehavior, itSetting.AppBehavior) &&
                    this.IsLocalTime == itSetting.IsLocalTime &&
                    this.Type == itSetting.Type;
            }

            return false;
        }

        /// <summary>
        /// Two references to the same list count as equal, which includes both being null. A single
        /// null counts as unequal. Otherwise elements are compared in order, so [A, B] and [B, A]
        /// differ.
        /// </summary>
        private static bool ListEquals<T>(IList<T> first, IList<T> second)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            return first != null && second != null && first.SequenceEqual(second);
        }

        public override string ToString()
        {
            // Properties marked JsonIgnore, such as IsDefault, ServiceType and
            // ShouldUpdateWindowsKB, are left out of the output.
            return JsonConvert.SerializeObject(this);
        }

        [JsonIgnore]
        public bool ShouldUpdateWindowsKB
        { 
            get
            {
                // A missing list gives false here instead of throwing from Any.
                if (WindowsKBSeverity is null ||
                    WindowsKBCategory is null)
                {
                    return false;
                }

                // Both lists need at least one item. For example, the default record has every KB
                // priority but an empty category list, so it yields false.
                return WindowsKBSeverity.Any() && WindowsKBCategory.Any();
            }
        }
    }
}
