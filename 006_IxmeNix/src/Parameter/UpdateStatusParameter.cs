namespace IxmeNix.Parameter
{
    /// <summary>
    /// Registry value names kept per product code.
    /// </summary>
    public static class UpdateStatusParameter
    {
        public static readonly string UpdateStatusKey = "UpdateStatus";

        public static readonly string StatusLastReplyKey = "LastReply";

        /// <summary>
        /// The version last offered; RegistryRequestCache compares the installed version with it.
        /// </summary>
        public static readonly string StatusLastVersionKey = "LastUpdateVersion";

        /// <summary>
        /// The installed version, as RegistryRequestCache writes it.
        /// </summary>
        public static readonly string StatusInstallVersionKey = "VersionString";

        public static readonly string StatusLastUpdateDate = "LastUpdateDate";

        public static readonly string LastUpdateResultKey = "LastUpdateResult";
    }
}
