/*
 * Command-line switches the application recognises; -au is a separate string from -a, so arguments
 * must be matched whole, not by prefix.
 */
namespace DriverCommand.Core.Kernel.Parameter
{
    public class ArgumentParameter
    {
        public static readonly string ArgForBackgroundMode = "-a";

        public static readonly string ArgForBackgroundModeWithCheckingUpdateStatus = "-au";

        public static readonly string ArgForFeedbackAfterReboot = "-f";

        public static readonly string ArgForUpdateConfig = "--update_config";
    }
}
