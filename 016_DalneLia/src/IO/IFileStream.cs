/*
 * Declares reading and writing an object of type T to a file or stream.
 */
using System.IO;

namespace DalneLia.IO
{
    public interface IFileStream<T>
    {
        void WriteFile(T objectToWrite, string filePath, bool isFormatting = false);
        T ReadFile(string filePath);
        T ReadFile(Stream stream);
    }
}
