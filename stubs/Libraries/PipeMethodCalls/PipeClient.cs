// Stands in for the PipeMethodCalls library (NuGet package not served here): the client that
// 010 CommunicationMethodCalledNamedpipedHelper uses to call IServiceInvoker in the service over a named pipe.
using System;
using System.IO.Pipes;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace PipeMethodCalls
{
    /// <summary>
    /// Calls methods of <typeparamref name="TRequesting"/> on the PipeServer at the other end of the pipe.
    /// </summary>
    public class PipeClient<TRequesting> : IDisposable where TRequesting : class
    {
        private readonly IPipeSerializer _serializer;
        private readonly NamedPipeClientStream _stream;

        public PipeClient(IPipeSerializer serializer, string pipeName)
        {
            _serializer = serializer;
            _stream = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
        }

        /// <summary>
        /// Waits until the server accepts the connection or the token is cancelled.
        /// </summary>
        public Task ConnectAsync(CancellationToken cancellationToken = default)
        {
            return _stream.ConnectAsync(cancellationToken);
        }

        /// <summary>
        /// Sends the called method's name and argument values (evaluated here) and returns the server's result;
        /// an exception on the server comes back as an InvalidOperationException with its message.
        /// </summary>
        public async Task<TResult> InvokeAsync<TResult>(Expression<Func<TRequesting, TResult>> expression, CancellationToken cancellationToken = default)
        {
            if (expression.Body is not MethodCallExpression call || call.Object != expression.Parameters[0])
            {
                throw new ArgumentException("The expression must be a method call on its parameter.", nameof(expression));
            }

            var request = new PipeRequest
            {
                MethodName = call.Method.Name,
                Arguments = call.Arguments
                    .Select(argument => _serializer.Serialize(Expression.Lambda(argument).Compile().DynamicInvoke()))
                    .ToArray()
            };
            await PipeMessages.WriteAsync(_stream, _serializer, request, cancellationToken);

            var response = await PipeMessages.ReadAsync<PipeResponse>(_stream, _serializer, cancellationToken)
                ?? throw new System.IO.IOException("The server closed the pipe before answering.");
            if (!response.Succeeded)
            {
                throw new InvalidOperationException(response.Error);
            }
            return (TResult)_serializer.Deserialize(response.Data, typeof(TResult));
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
