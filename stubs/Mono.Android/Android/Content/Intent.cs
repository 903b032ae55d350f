// Stand-in of Mono.Android (the Android host), written for this project: an intent names the activity to
// start (by its class) or an action for another app, and carries extras.
using System;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        MultipleTask = 0x08000000,
        ClearTop = 0x04000000,
        ForwardResult = 0x02000000,
        BroughtToFront = 0x00400000,
        ResetTaskIfNeeded = 0x00200000,
        ClearTask = 0x00008000,
        ReorderToFront = 0x00020000
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        private readonly Bundle _extras = new Bundle();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// packageContext is ignored and only the class is kept; Android also records the context's
        /// package in the intent's component.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(Intent other)
        {
            // A null intent gives an empty copy here, where Android throws a NullPointerException.
            if (other == null) return;
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            Flags = other.Flags;
            ComponentType = other.ComponentType;
            ClassName = other.ClassName;
            Package = other.Package;
            _extras = new Bundle(other._extras);
        }

        /// <summary>The activity class this intent starts, when it names one.</summary>
        public Type ComponentType { get; set; }

        public string ClassName { get; private set; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; set; }

        /// <summary>The app that should handle the intent.</summary>
        public string Package { get; private set; }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public ActivityFlags Flags { get; set; }

        public Bundle Extras => _extras;

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        /// <summary>
        /// The context is ignored and ComponentType is left as it was; Android builds the component
        /// from the context's package and the class name.
        /// </summary>
        public Intent SetClassName(Context packageContext, string className)
        {
            ClassName = className;
            return this;
        }

        /// <summary>
        /// packageName is dropped, unlike Android, which puts it into the component together with
        /// the class name.
        /// </summary>
        public Intent SetClassName(string packageName, string className) => SetClassName((Context)null, className);

        public Intent PutExtra(string name, string value) { _extras.PutString(name, value); return this; }

        public Intent PutExtra(string name, int value) { _extras.PutInt(name, value); return this; }

        public Intent PutExtra(string name, long value) { _extras.PutLong(name, value); return this; }

        public Intent PutExtra(string name, bool value) { _extras.PutBoolean(name, value); return this; }

        public Intent PutExtra(string name, double value) { _extras.PutDouble(name, value); return this; }

        public Intent PutExtra(string name, Bundle value) { _extras.PutBundle(name, value); return this; }

        public Intent PutExtra(string name, IParcelable value) { _extras.PutObject(name, value); return this; }

        public Intent PutExtras(Bundle extras)
        {
            foreach (var key in extras.KeySet()) _extras.PutObject(key, extras.Get(key));
            return this;
        }

        public string GetStringExtra(string name) => _extras.GetString(name);

        public int GetIntExtra(string name, int defaultValue) => _extras.GetInt(name, defaultValue);

        public long GetLongExtra(string name, long defaultValue) => _extras.GetLong(name, defaultValue);

        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.GetBoolean(name, defaultValue);

        public Bundle GetBundleExtra(string name) => _extras.GetBundle(name);

        public Java.Lang.Object GetParcelableExtra(string name) => _extras.Get(name) as Java.Lang.Object;

        public bool HasExtra(string name) => _extras.ContainsKey(name);

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser._extras.PutObject(ExtraIntent, target);
            chooser._extras.PutString(ExtraTitle, title);
            return chooser;
        }
    }
}
