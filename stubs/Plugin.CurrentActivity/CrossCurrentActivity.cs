// Stand-in of Plugin.CurrentActivity, written for this project: the current activity follows the activity life
// cycle, through the callbacks that Init registers with the application.
using System;
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    /// <summary>
    /// The plugin's interface also has the ActivityStateChanged event and the AppContext property,
    /// which this stub lacks, and the life-cycle callbacks here raise no event.
    /// </summary>
    public interface ICurrentActivity
    {
        /// <summary>The activity created, started or resumed last.</summary>
        Activity Activity { get; set; }

        void Init(Application application);
    }

    internal sealed class CurrentActivityImplementation : Java.Lang.Object, ICurrentActivity, Application.IActivityLifecycleCallbacks
    {
        private WeakReference<Activity> _activity;
        private Application _application;

        public Activity Activity
        {
            get => _activity != null && _activity.TryGetTarget(out var activity) ? activity : null;
            set => _activity = value == null ? null : new WeakReference<Activity>(value);
        }

        public void Init(Application application)
        {
            _application?.UnregisterActivityLifecycleCallbacks(this);
            _application = application;
            application.RegisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => Activity = activity;

        public void OnActivityStarted(Activity activity) => Activity = activity;

        public void OnActivityResumed(Activity activity) => Activity = activity;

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
        }
    }
}
