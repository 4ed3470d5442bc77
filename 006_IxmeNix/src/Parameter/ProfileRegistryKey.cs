namespace IxmeNix.Parameter
{
    /// <summary>
    /// Registry value names kept per product code, and the subkey kept per profile.
    /// </summary>
    public static class ProfileRegistryKey
    {
        public static readonly string IdKey = "ID";

        public static readonly string ReleaseDateKey = "ReleaseDate";

        /// <summary>
        /// Below the updater's key, e.g. "ProfileDB\42"; not a product code, so the product
        /// searches pass it by.
        /// </summary>
        public static string GetProfileDbRelativePath(int profileId)
        {
            return "ProfileDB\\" + profileId;
        }
    }
}
