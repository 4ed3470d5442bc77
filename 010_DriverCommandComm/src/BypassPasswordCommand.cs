/*
 * Runs a service command that opens an abscs wrapper session, sets the firmware-update
 * password-bypass flag to 1, and then closes the session. The initialize, set and finalize steps
 * run in that order inside one try block. Any exception is logged rather than thrown, and Execute
 * returns an empty string in every case.
 */
using abscs;
using IxmeNix.Interface;
using NLog;

namespace DriverCommand.Comm
{
    /// <summary>
    /// Manually bypass password
    /// 手动跳过PWD
    /// </summary>
    class BypassPasswordCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private ABSCSWrapper _abs; 
        private readonly string _sourceDir;

        public BypassPasswordCommand(string input)
        {
            _sourceDir = input;
            _abs = new ABSCSWrapper();
        }

        public string Execute()
        {
            _logger.Info("Start to bypass PWD.");
            try
            {
                // The session must be initialized before the flag call. If any step throws,
                // control jumps straight to the catch, so AbsFinalize runs only after
                // MdmSetUpdateFwBypassPwdFlag has returned.
                _abs.AbsInitialize();
                _logger.Debug("AbsInitialize");
                var result = _abs.MdmSetUpdateFwBypassPwdFlag(1);
                _logger.Trace($"MdmSetUpdateFwBypassPwdFlag return: {result}");
                _abs.AbsFinalize();
                _logger.Debug("AbsFinalize");
                _logger.Info("Bypass PWD successfully.");
            }
            catch (System.Exception e)
            {
                _logger.Error(e, "Failed to bypass PWD.");
            }
            return "";
        }
    }
}
