namespace DalneLia.Environment
{
    public interface IEnvironment
    {
        /// <summary>
        /// Ends the current process with the given exit code.
        /// </summary>
        void Exit(int exitCode);
    }
}
