namespace IxmeNix.Parameter
{
    public static class AppParameter
    {
        /// <summary>
        /// The updater's name: its registry key SOFTWARE\BRIVERIA\UpdateHub and its data folder, as
        /// the database's folder.
        /// </summary>
        public static readonly string AssemblyName = "UpdateHub";

        public static readonly string CompanyFullName = "ObroDor COMPUTER INC.";
    }
}
