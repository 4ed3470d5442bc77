// Stands in for the PipeMethodCalls library (NuGet package not served here): the server side that a service
// uses to answer PipeClient calls on an interface, over a named pipe.
using System;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace PipeMethodCalls
{
    /// <summary>
    /// Serves one client connection: each request names a method of <typeparamref name="THandling"/>, which is
    /// invoked on the instance made by the factory once the client has connected. Several servers may wait on
    /// one pipe name at once, so a service can take the next client while one call is still running.
    /// </summary>
    public class PipeServer<THandling> : IDisposable where THandling : class
    {
        private readonly IPipeSerializer _serializer;
        private readonly Func<THandling> _handlerFactory;
        private readonly NamedPipeServerStream _stream;
        private THandling _handler;

        public PipeServer(IPipeSerializer serializer, string pipeName, Func<THandling> handlerFactory)
        {
            _serializer = serializer;
            _handlerFactory = handlerFactory;
            if (OperatingSystem.IsWindows())
            {
                // A pipe made by a service is read-only to users by default; signed-in users may call it.
                var security = new PipeSecurity();
                security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null), PipeAccessRights.ReadWrite, AccessControlType.Allow));
                security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
                _stream = NamedPipeServerStreamAcl.Create(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, security);
            }
            else
            {
                _stream = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            }
        }

        public async Task WaitForConnectionAsync(CancellationToken cancellationToken = default)
        {
            await _stream.WaitForConnectionAsync(cancellationToken);
            _handler = _handlerFactory();
        }

        /// <summary>
        /// Answers the client's requests one after another until the client closes its end.
        /// </summary>
        public async Task WaitForRemotePipeCloseAsync(CancellationToken cancellationToken = default)
        {
            PipeRequest request;
            while ((request = await PipeMessages.ReadAsync<PipeRequest>(_stream, _serializer, cancellationToken)) != null)
            {
                var response = Handle(request);
                await PipeMessages.WriteAsync(_stream, _serializer, response, cancellationToken);
            }
        }

        private PipeResponse Handle(PipeRequest request)
        {
            try
            {
                var arguments = request.Arguments ?? Array.Empty<byte[]>();
                var method = typeof(THandling).GetMethods()
                    .Concat(typeof(THandling).GetInterfaces().SelectMany(i => i.GetMethods()))
                    .FirstOrDefault(m => m.Name == request.MethodName && m.GetParameters().Length == arguments.Length)
                    ?? throw new MissingMethodException(typeof(THandling).Name, request.MethodName);
                var parameters = method.GetParameters();
                var values = arguments.Select((data, i) => _serializer.Deserialize(data, parameters[i].ParameterType)).ToArray();

                return new PipeResponse { Succeeded = true, Data = _serializer.Serialize(method.Invoke(_handler, values)) };
            }
            catch (Exception e)
            {
                var cause = e is TargetInvocationException { InnerException: not null } ? e.InnerException : e;
                return new PipeResponse { Succeeded = false, Error = cause.Message };
            }
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
