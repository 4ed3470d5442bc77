// Stands in for the PipeMethodCalls library (NuGet package not served here): how PipeClient and PipeServer turn
// method names, arguments and results into bytes.
using System;

namespace PipeMethodCalls
{
    public interface IPipeSerializer
    {
        byte[] Serialize(object o);

        object Deserialize(byte[] data, Type type);
    }
}
