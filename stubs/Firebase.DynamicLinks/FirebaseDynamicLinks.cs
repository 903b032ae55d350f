// Stand-in of Firebase Dynamic Links (Firebase.DynamicLinks) and of the Google Play services task it answers with
// (Android.Gms.Tasks), written for this project: there is no Firebase here, so the only link that arrives is the
// one the host put in the intent that started the activity (a long dynamic link's "link" parameter, or the
// intent's own address); otherwise the answer is no link. The task completes on the main looper.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Gms.Tasks;

namespace Firebase.DynamicLinks
{
    public partial class FirebaseDynamicLinks : Java.Lang.Object
    {
        public static FirebaseDynamicLinks Instance { get; } = new FirebaseDynamicLinks();

        /// <summary>The dynamic link the intent carries: its result is a PendingDynamicLinkData, or null when there is none.</summary>
        public GmsTask GetDynamicLink(Intent intent)
        {
            var data = intent?.Data;
            var link = data?.GetQueryParameter("link") is string inner ? Android.Net.Uri.Parse(inner) : data;
            return GmsTask.FromResult(link == null ? null : new PendingDynamicLinkData(link));
        }
    }

    public partial class PendingDynamicLinkData : Java.Lang.Object
    {
        public PendingDynamicLinkData(Android.Net.Uri link)
        {
            Link = link;
        }

        public Android.Net.Uri Link { get; }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener : IJavaObject
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener : IJavaObject
    {
        void OnFailure(Java.Lang.Exception e);
    }

    /// <summary>
    /// Google Play services' Task: the result of work that completes later. Named GmsTask here so that it does not
    /// clash with System.Threading.Tasks.Task in the files that import both namespaces.
    /// </summary>
    public partial class GmsTask : Java.Lang.Object
    {
        private readonly Java.Lang.Object _result;
        private readonly Java.Lang.Exception _exception;

        private GmsTask(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            _result = result;
            _exception = exception;
        }

        public static GmsTask FromResult(Java.Lang.Object result) => new GmsTask(result, null);

        public bool IsSuccessful => _exception == null;

        /// <summary>Tells the listener on the main looper when the task succeeded (while the activity is not destroyed).</summary>
        public GmsTask AddOnSuccessListener(Activity activity, IOnSuccessListener listener)
        {
            if (IsSuccessful) Deliver(activity, () => listener.OnSuccess(_result));
            return this;
        }

        public GmsTask AddOnFailureListener(Activity activity, IOnFailureListener listener)
        {
            if (!IsSuccessful) Deliver(activity, () => listener.OnFailure(_exception));
            return this;
        }

        private static void Deliver(Activity activity, Action call) =>
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (activity == null || !activity.IsDestroyed) call();
            });
    }
}
