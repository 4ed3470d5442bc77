/*
 * Reads and writes objects of type T as XML with XmlSerializer, from a file path or from an open
 * stream. The methods are virtual so that subclasses can replace them.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DalneLia.IO
{
    public class XmlFileStream<T> : IFileStream<T>
    {
        public virtual T ReadFile(string filePath)
        {
            var serializer = new XmlSerializer(typeof(T));
            T result;
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (var reader = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                result = (T)serializer.Deserialize(reader);
            }
            return result;
        }

        /// <summary>
        /// The stream is not disposed here, so the caller keeps ownership of it.
        /// </summary>
        public virtual T ReadFile(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(stream);
        }

        public virtual void WriteFile(T objectToWrite, string filePath, bool isFormatting = false)
        {
            var serializer = new XmlSerializer(typeof(T));
            // StreamWriter creates the file, or truncates it if it exists.
            using (var writer = new StreamWriter(filePath))
            {
                var settings = new XmlWriterSettings();
                settings.Indent = isFormatting;
                // The XmlWriter is disposed before the StreamWriter, so its buffered output
                // reaches the file first.
                using (var xmlWriter = XmlWriter.Create(writer, settings))
                {
                    serializer.Serialize(xmlWriter, objectToWrite);
                }
            }
        }
    }
}
