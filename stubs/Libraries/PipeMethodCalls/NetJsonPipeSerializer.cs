// Stands in for PipeMethodCalls.NetJson (NuGet package not served here): the serializer that
// 010 CommunicationMethodCalledNamedpipedHelper hands to its PipeClient, here over System.Text.Json.
using System;
using System.Text.Json;

namespace PipeMethodCalls.NetJson
{
    public class NetJsonPipeSerializer : IPipeSerializer
    {
        public byte[] Serialize(object o)
        {
            return JsonSerializer.SerializeToUtf8Bytes(o, o?.GetType() ?? typeof(object));
        }

        public object Deserialize(byte[] data, Type type)
        {
            return JsonSerializer.Deserialize(data, type);
        }
    }
}
