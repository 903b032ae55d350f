// Replacement of the ModernHttpClient package, written for this project: the platform's native HTTP
// stack is .NET's own here, so the handler is HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
