namespace IxmeNix.Interface
{
    /// <summary>
    /// Runs a package's install or uninstall program with its arguments, throwing when it fails.
    /// </summary>
    public interface IUpdater
    {
        void Install(string path, string args);

        void Uninstall(string path, string args);
    }
}
