/*
 * Adapts the static registry accessors to the policy-data-selector interface, binding one
 * IRegistry for every call. Generation dates pass straight through. The update mode falls back to
 * stable so that no read failure escapes: both None and any exception yield the default.
 */
using System;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using DalneLia.Registry;
using NLog;
using QueryType = IxmeNix.Kernel.QueryType;
using UpdateMode = IxmeNix.Kernel.UpdateMode;

namespace DriverCommand.Core.Kernel.Registry
{
    public class DriverCommandRegistryPolicyDataSelector : IPolicyDataSelector
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly IRegistry _registry;
        private readonly UpdateMode _defaultMode = UpdateMode.stable;

        public DriverCommandRegistryPolicyDataSelector(IRegistry registry)
        {
            _registry = registry;
        }

        public DateTime GetLastPolicyGenerateDate(QueryType type)
            => DriverCommandRegistry.GetPolicyGenerationDate(_registry, type);

        public void SetLastPolicyGenerateDate(QueryType type)
            => DriverCommandRegistry.SetPolicyGenerationDate(_registry, type);

        public UpdateMode GetUpdateMode()
        {
            try
            {
                var usedMode = DriverCommandRegistry.GetUpdatedMode(_registry);

                // None means nothing usable was stored (missing, unrecognised, or a refused plain
                // debug, silent or releaseVerification name), so it is replaced with stable.
                return usedMode == UpdateMode.None ? _defaultMode : usedMode;
            }
            catch (ArgumentNullException ex)
            {
                // After logging, a repair of the registry path is attempted, but this call still
                // returns the default; only later calls see the repaired path.
                var defaultModeWhenFailed = LogWarnAndGetDefaultMode(ex);
                if(DriverCommandRegistry.RepairRegistryPath(_registry))
                    _logger.Warn("Sucessfully Repaired registry path.");

                return defaultModeWhenFailed;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and returns the default, with no repair attempt.
                return LogWarnAndGetDefaultMode(ex);
            }
        }

        private UpdateMode LogWarnAndGetDefaultMode(Exception ex)
        {
            _logger.Warn(ex, $"Get update mode failed. Set it as default mode: {_defaultMode}");
            return _defaultMode;
        }
    }
}
