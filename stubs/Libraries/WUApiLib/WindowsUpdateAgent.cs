// Stands in for the Windows Update Agent (the Windows service behind the WUApiLib COM types): the machine's
// state that the stand-in types read and change. Runs and tests seed Catalogue with the updates the machine has.
using System.Collections.Generic;

namespace WUApiLib
{
    public static class WindowsUpdateAgent
    {
        /// <summary>
        /// Every update the agent knows, installed or not.
        /// </summary>
        public static List<Update> Catalogue { get; } = new();

        /// <summary>
        /// Whether the automatic update service is on; installing needs it.
        /// </summary>
        public static bool ServiceEnabled { get; set; } = true;
    }
}
