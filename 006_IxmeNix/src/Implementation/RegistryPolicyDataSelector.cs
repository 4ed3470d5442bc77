/*
 * Reads and writes policy data in the registry through IxmeNixRegistry helpers: per-type policy
 * generation dates and the update mode. Reading the mode falls back to stable when the value is
 * test or when lookup throws. A missing-argument failure also triggers an attempt to repair the
 * registry path.
 */
using System;

using NLog;
using DalneLia.Registry;

using IxmeNix.Kernel;
using IxmeNix.Interface;
using IxmeNix.Kernel.Registry;

namespace IxmeNix.Implementation
{
    public class RegistryPolicyDataSelector : IPolicyDataSelector
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IRegistry _registry;
        /// <summary>
        /// Fallback mode, used for test mode and for lookup failures.
        /// </summary>
        private readonly UpdateMode _defaultMode = UpdateMode.stable;

        public RegistryPolicyDataSelector(IRegistry registry)
        {
            _registry = registry;
        }

        public DateTime GetLastPolicyGenerateDate(QueryType type)
        {
            return IxmeNixRegistry.GetPolicyGenerationDate(_registry, type);
        }

        public void SetLastPolicyGenerateDate(QueryType type)
        {
            IxmeNixRegistry.SetPolicyGenerationDate(_registry, type);
        }

        /// <summary>
        /// If the stored mode is test, stable is returned instead. On ArgumentNullException the
        /// default is chosen before the repair is attempted. A failed repair logs nothing more, and
        /// exceptions from the repair itself are not caught.
        /// </summary>
        public UpdateMode GetUpdateMode()
        {
            var mode = _defaultMode;

            try
            {
                mode = IxmeNixRegistry.GetUpdatedMode(_registry);

                if (mode == UpdateMode.test)
                {
                    mode = _defaultMode;
                }
            }
            catch (ArgumentNullException ex)
            {
                mode = LogWarnAndGetDefaultMode(ex);

                if (IxmeNixRegistry.RepairRegistryPath(_registry))
                {
                    _logger.Warn("Sucessfully Repaired registry path.");
                }
            }
            catch (Exception ex)
            {
                mode = LogWarnAndGetDefaultMode(ex);
            }
            
            return mode;
        }

        /// <summary>
        /// Logs the cause together with the fallback mode and returns that mode, so both catch
        /// blocks behave the same.
        /// </summary>
        private UpdateMode LogWarnAndGetDefaultMode(Exception ex)
        {
            _logger.Warn(ex, $"Get update mode failed. Set it as default mode: {_defaultMode}");
            return _defaultMode;
        }
    }
}
