// Stand-in for the Xamarin.Essentials package, written for this project: its Android side. Platform follows the
// current activity through the application's life-cycle callbacks and hands the activity's permission results to
// the requests waiting for them; a platform permission asks the activity for its Android permissions, which the
// device grants as its user answers.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        private static readonly Dictionary<int, TaskCompletionSource<Android.Content.PM.Permission[]>> Requests = new Dictionary<int, TaskCompletionSource<Android.Content.PM.Permission[]>>();
        private static readonly Tracker LifecycleTracker = new Tracker();
        private static Application _application;
        private static int _lastRequestCode = 24000;

        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
            Init(activity.Application);
        }

        /// <summary>Follows the application's activities from its start on.</summary>
        public static void Init(Application application)
        {
            if (_application == application) return;
            _application?.UnregisterActivityLifecycleCallbacks(LifecycleTracker);
            _application = application;
            _application.RegisterActivityLifecycleCallbacks(LifecycleTracker);
        }

        /// <summary>Completes the permission request that the result answers.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            if (Requests.Remove(requestCode, out var request)) request.TrySetResult(grantResults);
        }

        internal static Task<Android.Content.PM.Permission[]> RequestPermissions(string[] permissions)
        {
            var activity = CurrentActivity;
            if (activity == null) return Task.FromResult(permissions.Select(_ => Android.Content.PM.Permission.Denied).ToArray());
            var request = new TaskCompletionSource<Android.Content.PM.Permission[]>();
            var requestCode = ++_lastRequestCode;
            Requests[requestCode] = request;
            activity.RequestPermissions(permissions, requestCode);
            return request.Task;
        }

        private sealed class Tracker : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => CurrentActivity = activity;

            public void OnActivityStarted(Activity activity)
            {
            }

            public void OnActivityResumed(Activity activity) => CurrentActivity = activity;

            public void OnActivityPaused(Activity activity)
            {
            }

            public void OnActivityStopped(Activity activity)
            {
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
            }

            public void OnActivityDestroyed(Activity activity)
            {
                if (CurrentActivity == activity) CurrentActivity = null;
            }
        }
    }

    public static partial class Permissions
    {
        /// <summary>A permission made of Android permissions; granted when each runtime one is granted.</summary>
        public abstract class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => new (string, bool)[0];

            private string[] RuntimePermissions => RequiredPermissions.Where(p => p.isRuntime).Select(p => p.androidPermission).ToArray();

            /// <summary>
            /// Nothing here checks that each permission is declared in the manifest;
            /// Xamarin.Essentials throws a PermissionException when one is not.
            /// </summary>
            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(RuntimePermissions.All(p =>
                Application.Context.CheckSelfPermission(p) == Android.Content.PM.Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied);

            public override async Task<PermissionStatus> RequestAsync()
            {
                if (await CheckStatusAsync() == PermissionStatus.Granted) return PermissionStatus.Granted;
                var results = await Platform.RequestPermissions(RuntimePermissions);
                return results.All(r => r == Android.Content.PM.Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied;
            }
        }
    }
}
