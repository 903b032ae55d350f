// Stand-in of Mono.Android (the Android host), written for this project: what Android's system does with the
// app's activities. It keeps the back stack, runs each activity's life cycle in Android's order (the one that
// starts: create, start, resume; the one below: pause, then stop), delivers results, shows dialogs on top, and
// takes the back key. Starts and finishes are posted to the main looper, as on Android, so they happen after
// the code that asked for them returns. An intent for another app (share, view, dial) is kept in SentIntents.
// A runtime permission that the manifest declares is asked for in the system's dialog (button1 Allow, button2
// Deny); the device remembers the ones allowed while the process lives. It denies POST_NOTIFICATIONS without asking,
// and shows the notifications posted to its notification manager (Notifications), which a host prints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.App
{
    public static partial class ActivityThread
    {
        private static readonly List<Activity> Stack = new List<Activity>();
        private static readonly List<Dialog> Dialogs = new List<Dialog>();
        private static readonly List<Intent> Sent = new List<Intent>();
        private static readonly List<string> ShownToasts = new List<string>();
        private static readonly List<Notification> ShownNotifications = new List<Notification>();
        private static readonly HashSet<string> Granted = new HashSet<string>();

        /// <summary>The back stack, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities => Stack.ToArray();

        public static Activity TopActivity => Stack.LastOrDefault(a => !a.IsFinishing) ?? Stack.LastOrDefault();

        /// <summary>The dialogs that are showing, the topmost last.</summary>
        public static IReadOnlyList<Dialog> ShownDialogs => Dialogs.ToArray();

        /// <summary>Intents that went to other apps (no activity of this app handles them).</summary>
        public static IReadOnlyList<Intent> SentIntents => Sent.ToArray();

        /// <summary>The texts of the toasts shown, the latest last.</summary>
        public static IReadOnlyList<string> Toasts => ShownToasts.ToArray();

        internal static void ShowToast(string text) => ShownToasts.Add(text);

        /// <summary>The notifications shown, the latest last.</summary>
        public static IReadOnlyList<Notification> Notifications
        {
            get
            {
                lock (ShownNotifications) return ShownNotifications.ToArray();
            }
        }

        internal static void Notify(Notification notification)
        {
            lock (ShownNotifications) ShownNotifications.Add(notification);
        }

        /// <summary>What the screen shows: the topmost dialog's window, else the top activity's.</summary>
        public static View Screen => Dialogs.Count > 0 ? Dialogs[^1].Window.DecorView : TopActivity?.Window.DecorView;

        /// <summary>The activity of an assembly that is started from the launcher ([Activity(MainLauncher = true)]).</summary>
        public static Type MainLauncher(Assembly assembly) => assembly.GetTypes()
            .FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher ?? false));

        /// <summary>Starts the app's launcher activity, as the launcher does.</summary>
        public static void Launch(Type activityType)
        {
            var intent = new Intent(Application.Context, activityType).SetAction(Intent.ActionMain).AddFlags(ActivityFlags.NewTask);
            StartActivity(Application.Context, intent, -1, null);
        }

        /// <summary>The back key: the topmost dialog is cancelled, else the top activity handles it.</summary>
        public static void Back()
        {
            if (Dialogs.Count > 0)
            {
                Dialogs[^1].OnBackPressed();
                return;
            }
            TopActivity?.OnBackPressed();
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode, Bundle options)
        {
            var type = intent.ComponentType ?? (intent.ClassName == null ? null : FindActivityType(intent.ClassName));
            if (type == null)
            {
                Sent.Add(intent);
                return;
            }
            var caller = from as Activity;
            new Handler(Looper.MainLooper).Post(() => Start(type, intent, caller, requestCode));
        }

        private static Type FindActivityType(string className) => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
            .FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.FullName == className || string.Equals(t.GetCustomAttribute<ActivityAttribute>(false)?.Name, className, StringComparison.OrdinalIgnoreCase)));

        private static void Start(Type type, Intent intent, Activity caller, int requestCode)
        {
            var attribute = type.GetCustomAttribute<ActivityAttribute>(false);
            var launchMode = attribute?.LaunchMode ?? Content.PM.LaunchMode.Multiple;
            var existing = Stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            var top = TopActivity;

            if (existing != null && (launchMode == Content.PM.LaunchMode.SingleTask || launchMode == Content.PM.LaunchMode.SingleInstance
                || (existing == top && (launchMode == Content.PM.LaunchMode.SingleTop || intent.Flags.HasFlag(ActivityFlags.SingleTop)))
                || (intent.Flags.HasFlag(ActivityFlags.ClearTop) && intent.Flags.HasFlag(ActivityFlags.SingleTop))))
            {
                foreach (var above in Stack.Skip(Stack.IndexOf(existing) + 1).Reverse().ToArray()) Destroy(above, false);
                if (!existing.IsResumed)
                {
                    existing.PerformNewIntent(intent);
                    existing.PerformRestart();
                    existing.PerformStart();
                    existing.PerformResume();
                    CreateOptionsMenu(existing);
                }
                else
                {
                    existing.PerformPause();
                    existing.PerformNewIntent(intent);
                    existing.PerformResume();
                }
                return;
            }

            var cleared = intent.Flags.HasFlag(ActivityFlags.ClearTask) ? Stack.ToList()
                : intent.Flags.HasFlag(ActivityFlags.ClearTop) && existing != null ? Stack.Skip(Stack.IndexOf(existing)).ToList()
                : new List<Activity>();

            if (top != null && top.IsResumed) top.PerformPause();

            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Attach(Application.Context);
            activity.Intent = intent;
            activity.Caller = requestCode >= 0 ? caller : null;
            activity.RequestCode = requestCode;
            activity.Title = attribute?.Label;
            Stack.Add(activity);

            activity.PerformCreate(null);
            if (activity.IsFinishing)
            {
                Destroy(activity, true);
                return;
            }
            activity.PerformStart();
            activity.PerformResume();
            CreateOptionsMenu(activity);

            if (top != null && !top.IsFinishing && Stack.Contains(top))
            {
                top.PerformStop();
                if (top.GetType().GetCustomAttribute<ActivityAttribute>(false)?.NoHistory ?? false) Destroy(top, false);
            }
            foreach (var old in cleared.Where(a => a != activity && Stack.Contains(a)).Reverse()) Destroy(old, false);
        }

        internal static void CreateOptionsMenu(Activity activity)
        {
            var menu = new Menu();
            if (activity.OnCreateOptionsMenu(menu))
            {
                activity.OnPrepareOptionsMenu(menu);
                activity.OptionsMenu = menu;
                activity.OnOptionsMenuShown(menu);
            }
        }

        /// <summary>A tap on an item of the top activity's options menu (or its up button, Android.Resource.Id.Home).</summary>
        public static bool SelectOptionsItem(int itemId)
        {
            var activity = TopActivity;
            var item = activity?.OptionsMenu?.FindItem(itemId) ?? (itemId == Android.Resource.Id.Home ? new MenuItem(0, itemId, null) : null);
            return item != null && activity.OnOptionsItemSelected(item);
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing) return;
            activity.IsFinishing = true;
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (Stack.Contains(activity)) Destroy(activity, true);
            });
        }

        internal static void FinishAll(Activity activity)
        {
            foreach (var each in Stack.ToArray()) Finish(each);
        }

        /// <summary>Takes an activity off the stack; when it was on top, the one below comes back with its result.</summary>
        private static void Destroy(Activity activity, bool resumeBelow)
        {
            activity.IsFinishing = true;
            var wasTop = Stack.LastOrDefault() == activity;
            foreach (var dialog in Dialogs.Where(d => d.Context == activity).ToArray()) Dialogs.Remove(dialog);
            if (activity.IsResumed) activity.PerformPause();
            Stack.Remove(activity);
            var below = Stack.LastOrDefault();
            if (wasTop && resumeBelow && below != null && !below.IsResumed && !below.IsDestroyed)
            {
                if (activity.Caller == below) below.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                below.PerformRestart();
                below.PerformStart();
                below.PerformResume();
                CreateOptionsMenu(below);
            }
            else if (activity.Caller != null && Stack.Contains(activity.Caller))
            {
                activity.Caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            }
            activity.PerformStop();
            activity.PerformDestroy();
        }

        internal static void Show(Dialog dialog)
        {
            if (!Dialogs.Contains(dialog)) Dialogs.Add(dialog);
        }

        internal static void Hide(Dialog dialog) => Dialogs.Remove(dialog);

        /// <summary>Ends every activity and dialog and the main looper (a process that is killed).</summary>
        public static void Reset()
        {
            Dialogs.Clear();
            foreach (var activity in Stack.ToArray().Reverse())
            {
                activity.IsFinishing = true;
                if (activity.IsResumed) activity.PerformPause();
                activity.PerformStop();
                activity.PerformDestroy();
            }
            Stack.Clear();
            Sent.Clear();
            ShownToasts.Clear();
            lock (ShownNotifications) ShownNotifications.Clear();
            Granted.Clear();
            Looper.Reset();
        }

        internal static bool IsGranted(string permission) => Granted.Contains(permission);

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var asked = permissions.Where(p => !Granted.Contains(p) && p != Manifest.Permission.PostNotifications && activity.Resources.Permissions.Contains(p)).ToArray();
            void Answer(bool allowed)
            {
                if (allowed) Granted.UnionWith(asked);
                activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Granted.Contains(p) ? Content.PM.Permission.Granted : Content.PM.Permission.Denied).ToArray());
            }
            if (asked.Length == 0)
            {
                new Handler(Looper.MainLooper).Post(() => Answer(false));
                return;
            }
            var dialog = new Dialog(activity);
            var content = new Widget.LinearLayout(activity) { Orientation = Widget.Orientation.Vertical };
            content.AddView(new Widget.TextView(activity) { Id = Android.Resource.Id.Message, Text = "Allow access: " + string.Join(", ", asked) + "?" });
            foreach (var (id, text, allowed) in new[] { (Android.Resource.Id.Button2, "Deny", false), (Android.Resource.Id.Button1, "Allow", true) })
            {
                var button = new Widget.Button(activity) { Id = id, Text = text };
                button.Click += (sender, e) =>
                {
                    dialog.Dismiss();
                    Answer(allowed);
                };
                content.AddView(button);
            }
            dialog.SetContentView(content);
            dialog.SetCancelable(false);
            new Handler(Looper.MainLooper).Post(dialog.Show);
        }

        internal static void SendBroadcast(Context context, Intent intent) => Sent.Add(intent);

        internal static IWindowManager WindowManagerOf(Context context) => new WindowManager();

        internal static object GetSystemService(Context context, string name) => name switch
        {
            Context.InputMethodService => new InputMethodManager(),
            Context.WindowService => new WindowManager(),
            Context.LayoutInflaterService => LayoutInflater.From(context),
            Context.ClipboardService => ClipboardManager.Instance,
            Context.NotificationService => new NotificationManager(),
            _ => null
        };

        private sealed class WindowManager : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }
}
