// The touch screen of the Android stand-in, as the start program and the tests drive it: it starts the app as
// Android does, finds views by their id names, taps, types, picks list rows, presses back, hands the app what other
// apps and Firebase send it, pumps the main looper after each touch, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using Plugin.FirebasePushNotification;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.SearchAddress.API.Implementation;
using VALBETRA.Droid;

namespace Start
{
    public sealed class TouchScreen
    {
        private static readonly HttpRequests Requests = new HttpRequests();
        private int _toastsShown;
        private int _notificationsShown;

        private TouchScreen()
        {
        }

        /// <summary>
        /// Starts the app on the device kept under <paramref name="deviceRoot"/> (the stand-in's own folder when null):
        /// the application, its setup pointed at <paramref name="backend"/>, then the launcher activity.
        /// </summary>
        public static TouchScreen Start(string backend, string deviceRoot = null)
        {
            if (!string.IsNullOrEmpty(deviceRoot))
            {
                Android.OS.Environment.DeviceRoot = deviceRoot;
            }
            // Each start of the app keeps a pool thread for good (the loop of its socket messages, ResponseHandlerHubService),
            // and an earlier start that a host stopped keeps its own: the pool gets room for one more.
            ThreadPool.GetMinThreads(out var workers, out var ports);
            ThreadPool.SetMinThreads(workers + 1, ports);
            var address = backend.TrimEnd('/');
            System.Environment.SetEnvironmentVariable("VALBETRA_BACKEND", address);
            Looper.PrepareMainLooper();
            var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.OnCreate();
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(application).EnsureInitialized();

            Mvx.IoCProvider.Resolve<ISettingsBaseService>().Set(address + "/maps/api", GoogleSearchApiService.GoogleApiUriKey);

            ActivityThread.Launch(ActivityThread.MainLauncher(typeof(MainApplication).Assembly));
            var screen = new TouchScreen();
            screen.Pump();
            return screen;
        }

        /// <summary>
        /// One touch line: "tap ID", "type ID TEXT", "item ID N", "hold ID N", "open URL", "share TEXT", "share file PATH",
        /// "push KEY=VALUE …" or "back"; the main looper runs until the app is idle, also after a line that fails, and an
        /// empty line does only that.
        /// </summary>
        public void Touch(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Run(line, words);
            }
            finally
            {
                Pump();
            }
        }

        private void Run(string line, string[] words)
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "tap" when words.Length == 2:
                    Tap(words[1]);
                    break;
                case "type" when words.Length >= 2:
                    Type(words[1], words.Length == 3 ? words[2] : string.Empty);
                    break;
                case "item" when words.Length == 3 && int.TryParse(words[2], out var position):
                    Item(words[1], position);
                    break;
                case "hold" when words.Length == 3 && int.TryParse(words[2], out var row):
                    Hold(words[1], row);
                    break;
                case "open" when words.Length == 2:
                    Open(words[1]);
                    break;
                case "share" when words.Length == 3 && words[1] == "file":
                    ShareFile(words[2]);
                    break;
                case "share" when words.Length >= 2:
                    Share(line.Trim().Substring("share".Length).Trim());
                    break;
                case "push" when words.Length >= 2:
                    Push(line.Trim().Substring("push".Length));
                    break;
                case "back" when words.Length == 1:
                    ActivityThread.Back();
                    break;
                default:
                    throw new ArgumentException("Touch lines: tap ID, type ID TEXT, item ID N, hold ID N, open URL, share TEXT, share file PATH, push KEY=VALUE …, back");
            }
        }

        /// <summary>A tap on the view with this id name, else on the top activity's menu item of that name or its up button (home).</summary>
        public void Tap(string id)
        {
            var view = Find(id);
            if (view != null)
            {
                // a form's field that wraps its edit text takes the tap in the edit text
                Click(view is ViewGroup && !view.HasOnClickListeners ? FieldIn(view) ?? view : view, id);
                return;
            }
            var item = ActivityThread.ShownDialogs.Count == 0 ? MenuItems().FirstOrDefault(i => IdName(i.ItemId) == id) : null;
            if (item == null && id != "home")
            {
                throw new ArgumentException("Nothing on the screen is " + id);
            }
            ActivityThread.SelectOptionsItem(item?.ItemId ?? Android.Resource.Id.Home);
        }

        public void Type(string id, string text)
        {
            var field = FieldIn(Find(id)) ?? throw new ArgumentException("No field on the screen is " + id);
            field.RequestFocus();
            field.Text = text;
        }

        /// <summary>A tap on row <paramref name="position"/> (from 0) of the list with this id name; on a pager, a swipe to that page.</summary>
        public void Item(string id, int position)
        {
            if (Find(id) is AndroidX.ViewPager.Widget.ViewPager pager)
            {
                pager.CurrentItem = position;
                return;
            }
            Click(Row(id, position), id);
        }

        /// <summary>A link opened on the device: Android hands it to the app's activity whose intent filter views it.</summary>
        public void Open(string url)
        {
            var link = new Uri(url);
            var activity = ActivityTaking(f => f.Actions.Contains(Android.Content.Intent.ActionView) && f.DataScheme == link.Scheme && f.DataHost == link.Host)
                ?? throw new ArgumentException("No activity of the app opens " + url);
            Android.App.Application.Context.StartActivity(new Android.Content.Intent(Android.App.Application.Context, activity).SetData(Android.Net.Uri.Parse(url)));
        }

        /// <summary>A text shared from another app: an ACTION_SEND intent of type text/plain, handed to the app's activity that takes it.</summary>
        public void Share(string text) => Send(new Android.Content.Intent(Android.Content.Intent.ActionSend).SetType("text/plain").PutExtra(Android.Content.Intent.ExtraText, text));

        /// <summary>A file of the device folder (a path relative to it) shared from the device's files app as ACTION_SEND's stream.</summary>
        public void ShareFile(string path)
        {
            if (!System.IO.File.Exists(System.IO.Path.Combine(Android.OS.Environment.DeviceRoot, path)))
            {
                throw new ArgumentException("The device holds no file " + path);
            }
            var type = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(System.IO.Path.GetExtension(path).TrimStart('.').ToLowerInvariant()) ?? "application/octet-stream";
            Send(new Android.Content.Intent(Android.Content.Intent.ActionSend).SetType(type)
                .PutExtra(Android.Content.Intent.ExtraStream, Android.Content.ContentResolver.SharedFileUri(path)));
        }

        private static void Send(Android.Content.Intent intent)
        {
            bool Takes(string filter) => filter == intent.Type || filter.EndsWith("/*") && intent.Type.StartsWith(filter.TrimEnd('*'));
            intent.ComponentType = ActivityTaking(f => f.Actions.Contains(intent.Action) && (f.DataMimeTypes ?? new[] { f.DataMimeType }).Any(m => m != null && Takes(m)))
                ?? throw new ArgumentException("No activity of the app takes " + intent.Type);
            Android.App.Application.Context.StartActivity(intent);
        }

        private static Type ActivityTaking(Func<IntentFilterAttribute, bool> filter) =>
            typeof(MainApplication).Assembly.GetTypes().FirstOrDefault(t => typeof(Android.App.Activity).IsAssignableFrom(t) &&
                t.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Any(filter));

        /// <summary>
        /// A push from Firebase: its data ("KEY=VALUE …", a value running to the next " KEY=") handed to the push plugin
        /// on a thread of its own, as Firebase's messaging service does.
        /// </summary>
        public void Push(string data)
        {
            var values = Regex.Matches(data, @"(?:^|\s)([^\s=]+)=(.*?)(?=\s+[^\s=]+=|\s*$)")
                .ToDictionary(m => m.Groups[1].Value, m => (object)m.Groups[2].Value);
            if (values.Count == 0)
            {
                throw new ArgumentException("A push carries KEY=VALUE data");
            }
            Task.Run(() => FirebasePushNotificationManager.RegisterData(values)).Wait();
        }

        /// <summary>A long press on row <paramref name="position"/> of the list with this id name: the first of its views that takes it.</summary>
        public void Hold(string id, int position)
        {
            if (!Shown(Row(id, position)).Any(v => v.Enabled && v.PerformLongClick()))
            {
                throw new InvalidOperationException("Row " + position + " of " + id + " takes no long press");
            }
        }

        private View Row(string id, int position)
        {
            var row = Find(id) switch
            {
                RecyclerView list => list.FindViewHolderForAdapterPosition(position)?.ItemView,
                ViewGroup group => group.GetChildAt(position),
                _ => throw new ArgumentException("No list on the screen is " + id)
            };
            return row ?? throw new ArgumentException(id + " has no row " + position);
        }

        /// <summary>The edit text that is this view or that it wraps (a form's field).</summary>
        private static EditText FieldIn(View view) => view as EditText ?? Shown(view).OfType<EditText>().FirstOrDefault();

        /// <summary>Runs the main looper until it is idle with no request of the app's on its way to a server (at most a minute).</summary>
        public void Pump()
        {
            var end = DateTime.UtcNow.AddMinutes(1);
            do
            {
                Looper.MainLooper.RunUntilIdle();
            }
            while (Requests.InFlight > 0 && DateTime.UtcNow < end);
        }

        /// <summary>The shown view with this id name on the top dialog, else on the top activity; null when there is none.</summary>
        public View Find(string id) => Shown(ActivityThread.Screen).FirstOrDefault(v => IdName(v.Id) == id);

        /// <summary>
        /// The screen: a line a shown view (its id name, type, text, hint and checked state; containers without an id give
        /// none) indented by depth, then the top activity's menu and the toasts and notifications shown since the last print.
        /// </summary>
        public string Print()
        {
            var text = new StringBuilder();
            var activity = ActivityThread.TopActivity;
            text.Append("== ").Append(activity?.GetType().Name ?? "(nothing)");
            text.AppendLine(ActivityThread.ShownDialogs.Count > 0 ? " / dialog" : string.Empty);
            Print(ActivityThread.Screen, 0, text);
            if (ActivityThread.ShownDialogs.Count == 0)
            {
                foreach (var item in MenuItems())
                {
                    text.AppendLine($"menu {IdName(item.ItemId)} \"{item.TitleFormatted}\"");
                }
            }
            foreach (var toast in ActivityThread.Toasts.Skip(_toastsShown))
            {
                text.AppendLine($"toast \"{toast}\"");
            }
            _toastsShown = ActivityThread.Toasts.Count;
            var notifications = ActivityThread.Notifications;
            foreach (var notification in notifications.Skip(_notificationsShown))
            {
                text.AppendLine($"notification \"{notification.Extras.GetString(Notification.ExtraTitle)}\" \"{notification.Extras.GetString(Notification.ExtraText)}\"");
            }
            _notificationsShown = notifications.Count;
            return text.ToString();
        }

        private static void Print(View view, int depth, StringBuilder text)
        {
            if (view == null || view.Visibility == ViewStates.Gone)
            {
                return;
            }
            var group = view as ViewGroup;
            if (group == null || IdName(view.Id) != null)
            {
                text.Append(' ', depth * 2).Append(IdName(view.Id) ?? "-").Append(' ').Append(view.GetType().Name);
                if (view is TextView textView)
                {
                    if (!string.IsNullOrEmpty(textView.Text)) text.Append(" \"").Append(textView.Text).Append('"');
                    if (view is EditText && !string.IsNullOrEmpty(textView.Hint)) text.Append(" hint \"").Append(textView.Hint).Append('"');
                }
                if (view is CompoundButton button) text.Append(button.Checked ? " [x]" : " [ ]");
                if (!view.Enabled) text.Append(" (disabled)");
                if (view.Visibility == ViewStates.Invisible) text.Append(" (invisible)");
                text.AppendLine();
                depth++;
            }
            for (var i = 0; i < (group?.ChildCount ?? 0); i++)
            {
                Print(group.GetChildAt(i), depth, text);
            }
        }

        private static IEnumerable<View> Shown(View view)
        {
            if (view == null || view.Visibility == ViewStates.Gone) yield break;
            yield return view;
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    foreach (var child in Shown(group.GetChildAt(i))) yield return child;
                }
            }
        }

        private static IEnumerable<IMenuItem> MenuItems()
        {
            var menu = ActivityThread.TopActivity?.OptionsMenu;
            return Enumerable.Range(0, menu?.Size() ?? 0).Select(i => menu.GetItem(i)).Where(i => i.IsVisible);
        }

        private static void Click(View view, string id)
        {
            if (!view.Enabled)
            {
                throw new InvalidOperationException(id + " is disabled");
            }
            view.PerformClick();
        }

        private static string IdName(int id)
        {
            if (id <= 0) return null;
            try
            {
                return Android.Content.Res.Resources.App.GetResourceEntryName(id);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return id.ToString();
            }
        }

        /// <summary>Counts the HTTP requests on their way, as .NET's HTTP stack reports them to diagnostic listeners.</summary>
        private sealed class HttpRequests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            private int _inFlight;

            public HttpRequests()
            {
                DiagnosticListener.AllListeners.Subscribe(this);
            }

            public int InFlight => Volatile.Read(ref _inFlight);

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref _inFlight);
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref _inFlight);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
}
}
