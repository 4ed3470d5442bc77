namespace DalneLia.Environment
{
    /// <summary>
    /// The running process: Exit ends it with the exit code.
    /// </summary>
    public class ProcessEnvironment : IEnvironment
    {
        public void Exit(int exitCode)
        {
            System.Environment.Exit(exitCode);
        }
    }
}
