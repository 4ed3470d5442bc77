// Stands in for the PipeMethodCalls library (NuGet package not served here): the messages PipeClient and
// PipeServer exchange, each sent as a 4-byte length followed by the serialized message.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PipeMethodCalls
{
    internal class PipeRequest
    {
        public string MethodName { get; set; }

        /// <summary>
        /// Each argument serialized on its own, so the server can read it as its parameter's type.
        /// </summary>
        public byte[][] Arguments { get; set; }
    }

    internal class PipeResponse
    {
        public bool Succeeded { get; set; }

        public byte[] Data { get; set; }

        public string Error { get; set; }
    }

    internal static class PipeMessages
    {
        public static async Task WriteAsync(Stream stream, IPipeSerializer serializer, object message, CancellationToken cancellationToken)
        {
            var body = serializer.Serialize(message);
            await stream.WriteAsync(BitConverter.GetBytes(body.Length), cancellationToken);
            await stream.WriteAsync(body, cancellationToken);
            await stream.FlushAsync(cancellationToken);
        }

        /// <summary>
        /// Null once the other side has closed the pipe.
        /// </summary>
        public static async Task<T> ReadAsync<T>(Stream stream, IPipeSerializer serializer, CancellationToken cancellationToken) where T : class
        {
            var length = new byte[4];
            if (!await ReadExactlyAsync(stream, length, cancellationToken))
            {
                return null;
            }
            var body = new byte[BitConverter.ToInt32(length, 0)];
            if (!await ReadExactlyAsync(stream, body, cancellationToken))
            {
                throw new EndOfStreamException("The pipe closed in the middle of a message.");
            }
            return (T)serializer.Deserialize(body, typeof(T));
        }

        private static async Task<bool> ReadExactlyAsync(Stream stream, byte[] buffer, CancellationToken cancellationToken)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var count = await stream.ReadAsync(buffer.AsMemory(read), cancellationToken);
                if (count == 0)
                {
                    return false;
                }
                read += count;
            }
            return true;
        }
    }
}
