using System;
using System.Collections.Generic;
using System.Globalization;
using DalneLia.Registry;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using Newtonsoft.Json;
using NLog;

namespace IxmeNix.Utility
{
    public static class ProfileHelper
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The stored date of the product, or DateTime.MinValue in the same MSI format when none
        /// can be read.
        /// </summary>
        public static string GetUpdateDateOrDefault(IRegistry registry, string key, string productCode)
        {
            try
            {
                var date = IxmeNixRegistry.GetValue(registry, key, productCode);
                if (!string.IsNullOrEmpty(date))
                {
                    return date;
                }
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Cannot read the update date of " + productCode);
            }

            return DateTime.MinValue.ToString(SystemToolParameter.UpdateDateInStandardMsiFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Descriptions as stored by UpdateDatabase.WriteDescription; empty when missing or not
        /// readable.
        /// </summary>
        public static Dictionary<string, LanguageInfo> GetDescriptionOrDefault(string value)
        {
            try
            {
                return JsonConvert.DeserializeObject<Dictionary<string, LanguageInfo>>(value ?? "") ?? new Dictionary<string, LanguageInfo>();
            }
            catch (JsonException)
            {
                return new Dictionary<string, LanguageInfo>();
            }
        }
    }
}
