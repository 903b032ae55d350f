// Stand-in of Mono.Android (the Android host), written for this project: the application object. The host
// creates the app's [Application] class and calls OnCreate, as Android does before the first activity.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        private static Application _current;
        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() : base((Context)null)
        {
            _current = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            _current = this;
        }

        /// <summary>The running application.</summary>
        public static Context Context => _current ??= new Application();

        public override Context ApplicationContext => this;

        internal static Application Current => (Application)Context;

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            foreach (var callback in _callbacks.ToArray()) call(callback);
        }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityStarted(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityStopped(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityDestroyed(Activity activity);
        }
    }
}

namespace Android.App
{
    public partial class Application
    {
        /// <summary>The main thread's context: work posted to it runs on the main looper.</summary>
        public static System.Threading.SynchronizationContext SynchronizationContext => Looper.MainLooper.SynchronizationContext;
    }
}
