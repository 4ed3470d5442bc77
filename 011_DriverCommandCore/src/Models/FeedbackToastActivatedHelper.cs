/*
 * Process-wide static flag, false until some code sets it.
 */
namespace DriverCommand.Core.Models
{
    public static class FeedbackToastActivatedHelper
    {
        public static bool WasFeedbackToastActivated { get; set; } = false;
    }
}
