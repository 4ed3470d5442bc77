/*
 * Declares a file step that returns a path, can be chained to a preprocess step and reports
 * integer progress.
 */
using System;

namespace IxmeNix.Interface
{
    public interface IFileProcess
    {
        string ProcessFile(string sourceFilePath, IFileProcess preprocess = null);

        event Action<int> ProgressChanged;
    }
}
