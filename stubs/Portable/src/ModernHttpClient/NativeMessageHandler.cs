// Stand-in for ModernHttpClient's native handler (ModernHttpClient.NativeMessageHandler): hands
// every request on to .NET's HttpClientHandler, counting the requests in flight (the Android
// host waits for them to finish before it reads a screen).
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        private static int inFlight;

        /// <summary>Stand-in only: requests sent through any handler that have not completed.</summary>
        public static int InFlight => Volatile.Read(ref inFlight);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Interlocked.Increment(ref inFlight);
            try
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                Interlocked.Decrement(ref inFlight);
            }
        }
    }
}
