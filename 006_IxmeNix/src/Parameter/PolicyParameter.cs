using DriverCommand.Core.Kernel.Enumeration;
using IxmeNix.Kernel;

namespace IxmeNix.Parameter
{
    public static class PolicyParameter
    {
        /// <summary>
        /// A product code: a GUID in braces, e.g. {5B6FFEF0-6308-47E4-9467-D31A08E813F5}.
        /// </summary>
        public static readonly string ProductCodeRegex = @"^\{[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}\}$";

        /// <summary>
        /// The product code of the updater itself; its tasks are self-updates.
        /// </summary>
        public static readonly string UpdaterGuid = "{C8707B91-8D20-493D-9056-FA96B8290886}";

        /// <summary>
        /// Critical and optional packages; beta mode adds BetaUser.
        /// </summary>
        public static readonly QueryPackageGroup QueryGroup = QueryPackageGroup.Both;
    }
}
