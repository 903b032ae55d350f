// Stand-in of Mono.Android (the Android host), written for this project: the context an app runs in.
// Starting an activity goes to the stand-in's ActivityThread, which runs the activities' life cycle.
using System;
using Android.App;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string ClipboardService = "clipboard";
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string ConnectivityService = "connectivity";
        public const string VibratorService = "vibrator";
        public const string DownloadService = "download";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual Resources Resources => Resources.App;

        public virtual Context ApplicationContext => Application.Context;

        public virtual string PackageName => Resources.App.PackageName;

        public virtual Resources.Theme Theme => Resources.NewTheme();

        public virtual Looper MainLooper => Looper.MainLooper;

        public virtual void StartActivity(Intent intent) => ActivityThread.StartActivity(this, intent, -1, null);

        public virtual void StartActivity(Intent intent, Bundle options) => ActivityThread.StartActivity(this, intent, -1, options);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual object GetSystemService(string name) => ActivityThread.GetSystemService(this, name);

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public virtual void SendBroadcast(Intent intent) => ActivityThread.SendBroadcast(this, intent);

        public virtual ContentResolver ContentResolver => new ContentResolver(this);

        public virtual PM.PackageManager PackageManager => new PM.PackageManager(this);

        /// <summary>The app's private folder on the device, made when first asked for.</summary>
        private Java.IO.File DataDir(string name)
        {
            var dir = new Java.IO.File(System.IO.Path.Combine(Android.OS.Environment.DeviceRoot, "data", PackageName, name));
            dir.Mkdirs();
            return dir;
        }

        public virtual Java.IO.File CacheDir => DataDir("cache");

        public virtual Java.IO.File FilesDir => DataDir("files");

        /// <summary>Granted once the user allowed it in the permission dialog (ActivityThread.RequestPermissions).</summary>
        public virtual PM.Permission CheckSelfPermission(string permission) => ActivityThread.IsGranted(permission) ? PM.Permission.Granted : PM.Permission.Denied;
    }

    public partial class ContextWrapper : Context
    {
        private Context _base;

        public ContextWrapper(Context @base)
        {
            _base = @base;
        }

        protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// BaseContext is only stored here: the wrapper's other members are Context's own, so
        /// Resources, StartActivity and the rest do not pass through it, whereas on Android a
        /// wrapper hands each call on to its base.
        /// </summary>
        public Context BaseContext => _base;

        /// <summary>
        /// Setting the base a second time just replaces it; Android throws an IllegalStateException
        /// when a base is already set.
        /// </summary>
        protected virtual void AttachBaseContext(Context @base) => _base = @base;

        internal void Attach(Context @base) => AttachBaseContext(@base);
    }
}
