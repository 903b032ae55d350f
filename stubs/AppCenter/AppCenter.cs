// Stand-in of Microsoft App Center (Microsoft.AppCenter), written for this project: there is no App Center service
// here, so starting it and its analytics, and naming the user, is accepted and does nothing visible.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }

        /// <summary>The user the next logs belong to; there are no logs to send here.</summary>
        public static void SetUserId(string userId)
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
