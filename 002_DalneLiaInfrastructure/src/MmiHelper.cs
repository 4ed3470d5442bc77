/*
 * Reads hardware facts from the local machine through CIM queries in WQL: the computer model, BIOS
 * fields, raw computer-system instances, TPM readiness and signed driver versions. Each method
 * opens its own local session and runs one query, so calls share no state. The field check and the
 * driver listing both run through RetryHelper with five retries. The field check turns any
 * exception that escapes into false.
 */
using DalneLia.CCSystem;
using Microsoft.Management.Infrastructure;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DalneLia.Infrastructure
{
    public static class MmiHelper
    {

        public static IEnumerable<string> GetDeviceModelNames()
        {
            var modelField = "Model";
            var queryFormat = $"SELECT {modelField} FROM Win32_ComputerSystem";
            CimSession session = CimSession.Create(null);
            // The Select is deferred, so the query runs and each Model value becomes text only
            // when the caller enumerates the result.
            return session.QueryInstances(@"root\cimv2", "WQL", queryFormat).Select(x => x.CimInstanceProperties[modelField].Value.ToString());
        }

        public static IEnumerable<string> GetBiosInformation(string field)
        {
            var format = $"SELECT {field} FROM Win32_BIOS";
            CimSession session = CimSession.Create(null);
            return session.QueryInstances(@"root\cimv2", "WQL", format).Select(x => x.CimInstanceProperties[field].Value.ToString());
        }

        public static IEnumerable<CimInstance> GetComputerSystemData(string field, string condition = "")
        {
            var queryString = $"SELECT {field} FROM Win32_ComputerSystem";
            if (!string.IsNullOrEmpty(condition))
            {
                // The condition is appended verbatim after a space, so it must be a complete WQL
                // clause; for example, field Model with condition WHERE Model LIKE '%X%' gives
                // SELECT Model FROM Win32_ComputerSystem WHERE Model LIKE '%X%'.
                queryString += $" {condition}";
            }

            CimSession session = CimSession.Create(null);
            return session.QueryInstances(@"root\cimv2", "WQL", queryString);
        }

        public static bool CheckMmiComputerSystemField(string field, string expectedValue)
        {
            var isMatch = false;

            try
            {
                // Each attempt opens a new session; any exception that escapes RetryHelper is
                // swallowed here, so a failure and a clean non-match both return false.
                isMatch = RetryHelper.DoAndRetryWhenFailed(() => CheckMmiComputerSystemFieldInner(field, expectedValue), retryTimes: 5);
            }
            catch
            {
            }

            return isMatch;
        }

        public static bool IsTpmAvailable()
        {
            var hasEnabledWin32Tpm = false;
            var isActivatedField = "IsActivated_InitialValue";
            var isEnabledField = "IsEnabled_InitialValue";
            var specVersionField = "SpecVersion";

            var queryString = $"SELECT {isActivatedField}, {isEnabledField}, {specVersionField} FROM Win32_Tpm";
            using (var session = CimSession.Create(null))
            {
                var result = session.QueryInstances(@"root\cimv2\Security\MicrosoftTpm", "WQL", queryString);
                foreach (var obj in result)
                {
                    var isActivated = obj.CimInstanceProperties[isActivatedField].Value.ToString();
                    var isEnabled = obj.CimInstanceProperties[isEnabledField].Value.ToString();
                    var specVersion = obj.CimInstanceProperties[specVersionField].Value.ToString();

                    // The values are compared as text, so only properties whose string form is
                    // exactly True count.
                    var isTPMActivated = isActivated == "True";
                    var isTPMEnabled = isEnabled == "True";
                    // Only the text before the first comma of SpecVersion is parsed, with
                    // invariant culture so that a dot is the decimal separator; for example, 2.0,
                    // 0, 1.38 gives 2.0 and passes, while 1.2, 2, 3 gives 1.2 and fails.
                    var isSpecVersion2OrLater = Convert.ToDouble(specVersion.Split(',')[0], CultureInfo.InvariantCulture) >= 2;
                    // The flag is overwritten for each instance, so with several Win32_Tpm
                    // instances the last one decides; with none, the result stays false.
                    hasEnabledWin32Tpm = isTPMActivated && isTPMEnabled && isSpecVersion2OrLater;
                }
            }
            return hasEnabledWin32Tpm;
        }

        public static List<DriverInformation> GetDriverInfs()
        {
            Func<List<DriverInformation>> func = new Func<List<DriverInformation>>(() => GetDriverInfsInner());
            return RetryHelper.DoAndRetryWhenFailed(func, null, 5);
        }

        private static List<DriverInformation> GetDriverInfsInner()
        {
            List<DriverInformation> driverliset = new List<DriverInformation>();
            using (CimSession session = CimSession.Create(null))
            {
                // The query filters out null names and versions, which keeps the ToString calls
                // below from meeting null values.
                var data = session.QueryInstances(@"root\cimv2", "WQL", "SELECT DeviceName, DriverVersion FROM Win32_PnPSignedDriver WHERE DeviceName<>null AND DriverVersion<>null");
                foreach (var obj in data)
                {
                    var deviceName = obj.CimInstanceProperties["DeviceName"].Value.ToString();
                    var driverVer = obj.CimInstanceProperties["DriverVersion"].Value.ToString();
                    var tempDriverInfo = new DriverInformation(deviceName, driverVer);

                    // Contains relies on DriverInformation's equality, so duplicates are dropped
                    // only as far as that type's Equals defines them.
                    if (!driverliset.Contains(tempDriverInfo))
                    {
                        driverliset.Add(tempDriverInfo);
                    }
                }
            }
            return driverliset;
        }

        private static bool CheckMmiComputerSystemFieldInner(string field, string expectedValue)
        {
            var isMatch = false;

            using (CimSession session = CimSession.Create(null))
            {
                var queryString = $"SELECT {field} FROM Win32_ComputerSystem";
                var classNameSpace = @"root\cimv2";
                var data = session.QueryInstances(classNameSpace, "WQL", queryString);
                foreach (var obj in data)
                {
                    var value = obj.CimInstanceProperties[field].Value.ToString();
                    // This is a substring match: an expected value of Virtual matches a Model of
                    // Virtual Machine, and the first matching instance ends the loop.
                    if (value.Contains(expectedValue))
                    {
                        isMatch = true;
                        break;
                    }
                }
            }

            return isMatch;
        }
    }
}
