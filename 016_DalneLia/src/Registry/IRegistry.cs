namespace DalneLia.Registry
{
    /// <summary>
    /// One registry hive. Key paths are relative to the hive, parts joined by '\'.
    /// A key that does not exist makes GetValue, DeleteSubKey and GetSubKeyNames throw
    /// ArgumentNullException; callers catch it to repair the path or to ignore a missing entry.
    /// </summary>
    public interface IRegistry
    {
        /// <summary>
        /// The value as text, or null when the key has no such value.
        /// </summary>
        string GetValue(string keyPath, string valueName);

        /// <summary>
        /// Creates the key first when it is missing.
        /// </summary>
        void SetValue(string keyPath, string valueName, object value);

        /// <summary>
        /// Creates the key and any missing parent; an existing key is left as it is.
        /// </summary>
        void CreateSubKey(string keyPath);

        /// <summary>
        /// Deletes the key with all its values and subkeys.
        /// </summary>
        void DeleteSubKey(string keyPath);

        string[] GetSubKeyNames(string keyPath);
    }
}
