/*
 * Carries a single integer tutorial version number.
 */
namespace DriverCommand.Core.Models
{
    public class TutorialInfo
    {
        public int TutorialVersion { get; set; }
    }
}
