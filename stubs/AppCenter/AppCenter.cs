// Stand-in of Microsoft App Center (Microsoft.AppCenter), written for this project: there is no App Center service
// here, so starting it and its analytics is accepted and does nothing visible.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>The analytics service, named to App Center when it starts.</summary>
    public static class Analytics
    {
    }
}
