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
        /// The default value: the app policy maker takes it as APP_With_NonStandardProduct, and its
        /// generation date is kept under APP.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// No query names this; a negative value matches no Profile.Category.
        /// </summary>
        OriginalAll = -2,
        /// <summary>
        /// An app's query for its own updates: its profiles are of the APP category. Names declared
        /// first win in ToString, so these aliases print as the names above.
        /// </summary>
        Self = 50,
    }
}
