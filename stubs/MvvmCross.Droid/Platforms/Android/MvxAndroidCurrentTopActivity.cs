// Replacement of MvvmCross, written for this project: the activity on top, as the app's activity life
// cycle callbacks report it (the last one created, started or resumed that is still alive).
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    public class MvxAndroidCurrentTopActivity : Java.Lang.Object, IMvxAndroidCurrentTopActivity, Application.IActivityLifecycleCallbacks
    {
        private readonly List<Activity> _activities = new List<Activity>();

        public Activity Activity => _activities.LastOrDefault(a => !a.IsFinishing) ?? _activities.LastOrDefault();

        private void MoveToTop(Activity activity)
        {
            _activities.Remove(activity);
            _activities.Add(activity);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => MoveToTop(activity);

        public void OnActivityStarted(Activity activity) => MoveToTop(activity);

        public void OnActivityResumed(Activity activity) => MoveToTop(activity);

        public void OnActivityDestroyed(Activity activity) => _activities.Remove(activity);

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }
    }
}
