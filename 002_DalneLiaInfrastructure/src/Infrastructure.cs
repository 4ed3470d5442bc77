/*
 * Implements IInfrastructure by delegating to the static CIM helpers, then trims the raw
 * Win32_ComputerSystem Model string into a primary or secondary model name with regular
 * expressions. Each public call issues a new query, so nothing is cached between calls.
 */
using DalneLia.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;

namespace DalneLia.Infrastructure
{
    public class Infrastructure : IInfrastructure
    {
        public bool IsBriveriaProduct()
        {
            return InfrastructureHelper.IsBriveriaProduct();
        }

        public bool IsCertainModel(string[] modelNames)
        {
            return InfrastructureHelper.IsCertainModel(modelNames);
        }

        public string GetDeviceModelName()
        {
            // First() throws InvalidOperationException if the query returns no instance.
            return MmiHelper.GetDeviceModelNames().First();
        }

        /// <summary>
        /// Get the device primary model.
        /// </summary>
        /// <returns> primary model name.</returns>
        public string GetDevicePrimaryModelName()
        {
            return GetModelNameFromDeviceModelName(MmiHelper.GetDeviceModelNames().First());
        }

        /// <summary>
        /// Get the device second model.
        /// </summary>
        /// <returns> Second model name.</returns>
        public string GetDeviceSecondModelName()
        {
            return GetSecondModelNameFromDeviceModelName(MmiHelper.GetDeviceModelNames().First());
        }

        public string GetBiosInformation(string field)
        {
            return MmiHelper.GetBiosInformation(field).First();
        }

        private static string GetModelNameFromDeviceModelName(string modelName)
        {
            // Removes an underscore and every word character after it, then removes each word that
            // is followed by whitespace. "ABC X515_Y123" becomes "ABC X515" and then "X515".
            return Regex.Replace(Regex.Replace(modelName, @"[_]\w+", string.Empty), @"\w*\s", string.Empty);
        }

        private static string GetSecondModelNameFromDeviceModelName(string modelName)
        {
            string str = @"";
            string[] temp_modelName = modelName.Split('_');
            if (temp_modelName.Length > 2)
            {
                // With two or more underscores, this strips every occurrence of the first segment
                // and then the leading underscore. "X515_Y1_Z2" becomes "_Y1_Z2" and then "Y1_Z2".
                str = modelName.Replace(temp_modelName[0], "").Remove(0, 1);
            }
            else if (temp_modelName.Length <= 2)
            {
                // The greedy pattern deletes everything up to the last underscore, so "ABC
                // X515_Y123" becomes "Y123". Without an underscore nothing matches, and only the
                // final replace applies ("ABC X515" becomes "X515").
                str = Regex.Replace(modelName, @"[\w\s_]*[_]", string.Empty);
            }

            return Regex.Replace(str, @"\w*\s", string.Empty);
        }

    }
}
