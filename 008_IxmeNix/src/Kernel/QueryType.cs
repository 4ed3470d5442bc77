namespace IxmeNix.Kernel
{
    /// <summary>
    /// Numbers are matched against Profile.Category, and IsHotfix tests 58. Renumbering breaks that
    /// match.
    /// </summary>
    public enum QueryType
    {
        APP_With_NonStandardProduct = 0,
        APP = 50,
        Hotfix = 58,
        /// <summary>
        /// The server's numbers for these are not known; negative values match no Profile.Category.
        /// </summary>
        Unknown = -1,
        OriginalAll = -2,
        Self = -3,
    }
}
