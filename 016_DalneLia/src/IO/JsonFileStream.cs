/*
 * Stores and loads an object of type T as JSON text with Newtonsoft.Json. Both readers return
 * default(T) rather than throwing when the stream is null or the file does not exist.
 */
using System.IO;
using Newtonsoft.Json;

namespace DalneLia.IO
{
    public class JsonFileStream<T> : IFileStream<T>
    {
        public virtual T ReadFile(Stream stream)
        {
            if (stream != null)
            {
                string fileContents = null;
                // Disposing the reader also closes the caller's stream, so it cannot be reused
                // after this call.
                using (var fileReader = new StreamReader(stream))
                {
                    fileContents = fileReader.ReadToEnd();
                }
                return JsonConvert.DeserializeObject<T>(fileContents);
            }
            else
            {
                return default(T);
            }
        }

        public virtual T ReadFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(filePath));
            }
            else
            {
                return default(T);
            }
        }

        public virtual void WriteFile(T objectToWrite, string filePath, bool isFormatting = false)
        {
            // Missing parent folders are created first so File.WriteAllText does not fail on a new
            // path; an existing file is replaced.
            var directoryPath = Directory.GetParent(filePath).FullName;
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            var formatting = isFormatting ? Formatting.Indented : Formatting.None;
            string json = JsonConvert.SerializeObject(objectToWrite, formatting);
            File.WriteAllText(filePath, json);
        }
    }
}
