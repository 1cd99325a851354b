// Stand-in for ModernHttpClient's native handler (ModernHttpClient.NativeMessageHandler): hands
// every request on to .NET's HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
