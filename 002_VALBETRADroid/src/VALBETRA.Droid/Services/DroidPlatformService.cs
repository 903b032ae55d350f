/*
 * Answers the core's questions about the device and the installed app. It hands links, mail, calls
 * and store pages to other apps through intents started on the application context. A
 * lifecycle-callback tracker records which activities are resumed, and the app counts as in the
 * foreground while at least one is. The installation id is made once, written to the app's files
 * and cached in memory. Versions are compared after missing parts are filled with zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Plugin.CurrentActivity;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Authorization.Enums;
using Xamarin.Essentials;
using Uri = Android.Net.Uri;

namespace VALBETRA.Droid.Services
{
    /// <summary>
    /// The Android device and the app on it: its identity and version, and the system's own apps for links, calls and mail.
    /// </summary>
    public class DroidPlatformService : IPlatformService
    {
        private readonly ForegroundTracker _foregroundTracker = new ForegroundTracker();
        private string _uniqueDeviceId;

        public DroidPlatformService()
        {
            ((Android.App.Application)Android.App.Application.Context).RegisterActivityLifecycleCallbacks(_foregroundTracker);
            // The current activity may already be resumed before the callbacks are registered.
            // Without this it would stay uncounted until its next resume.
            var currentActivity = CrossCurrentActivity.Current.Activity;
            if (currentActivity != null && !currentActivity.IsFinishing)
            {
                _foregroundTracker.OnActivityResumed(currentActivity);
            }
        }

        /// <summary>
        /// This is the application context, not an activity, so every intent started from it needs
        /// NewTask.
        /// </summary>
        private static Context Context => Android.App.Application.Context;

        public CultureInfo GetPreferredCulture() => CultureInfo.CurrentUICulture;

        public ClientId ClientId => ClientId.osbb_client_mobile;

        public ClientType ClientType => ClientType.Android;

        /// <summary>
        /// An id of this installation, made on its first use and kept in the app's files.
        /// </summary>
        public string UniqueDeviceId
        {
            get
            {
                if (_uniqueDeviceId == null)
                {
                    // The file survives restarts, but uninstalling or clearing the app's data
                    // removes it, and a new id is then made.
                    var path = Path.Combine(Context.FilesDir.AbsolutePath, "device_id");
                    if (!File.Exists(path))
                    {
                        File.WriteAllText(path, Guid.NewGuid().ToString());
                    }
                    // The id is read back even after writing, so both paths take the value from
                    // the file.
                    _uniqueDeviceId = File.ReadAllText(path);
                }
                return _uniqueDeviceId;
            }
        }

        public Core.Common.Enums.DevicePlatform Platform => Core.Common.Enums.DevicePlatform.Android;

        /// <summary>
        /// True while any tracked activity is resumed and not yet paused or destroyed.
        /// </summary>
        public bool IsAppInForeground => _foregroundTracker.ResumedActivities.Count > 0;

        public bool IsAppRunning => true;

        public string VersionApp => typeof(DroidPlatformService).Assembly.GetName().Version.ToString(3);

        public string Local => CultureInfo.CurrentCulture.Name;

        public string DefaultCountryISO => RegionInfo.CurrentRegion.TwoLetterISORegionName;

        public string StoreLink => $"https://play.google.com/store/apps/details?id={Context.PackageName}";

        public void OpenUrlLink(string url) => StartOtherApp(new Intent(Intent.ActionView, Uri.Parse(url)));

        public void SendEmail(string email) => StartOtherApp(new Intent(Intent.ActionView, Uri.Parse($"mailto:{email}")));

        public void Call(string phoneNumber) => StartOtherApp(new Intent(Intent.ActionDial, Uri.Parse($"tel:{phoneNumber}")));

        public void RateApp() => OpenUrlLink(StoreLink);

        public void CopyText(string text)
        {
            var clipboard = (ClipboardManager)Context.GetSystemService(Context.ClipboardService);
            // The clip gets an empty label; only the text matters.
            clipboard.PrimaryClip = ClipData.NewPlainText(string.Empty, text);
        }

        public string GetCountryName(string code)
        {
            try
            {
                // An unknown or invalid code throws ArgumentException, which gives an empty name.
                return new RegionInfo(code).DisplayName;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        public void HideApp() => CrossCurrentActivity.Current.Activity?.MoveTaskToBack(true);

        /// <summary>
        /// Whether <paramref name="versionFromServer"/> is newer than the installed version.
        /// </summary>
        public bool IsNewVersion(string versionFromServer)
        {
            // A server version that can't be parsed is never newer.
            return Version.TryParse(versionFromServer, out var serverVersion)
                && Normalized(serverVersion) > Normalized(Version.Parse(VersionApp));
        }

        public void OpenNotificationSettings() => AppInfo.ShowSettingsUI();

        /// <summary>
        /// Android has no limited photo library: there is nothing to pick more from.
        /// </summary>
        public void OpenLimitedLibraryPicker()
        {
        }

        /// <summary>
        /// Version gives -1 for a missing build or revision, so "1.2" would sort below "1.2.0".
        /// Zeroing them makes those two equal, and "1.2.1" newer than "1.2".
        /// </summary>
        private static Version Normalized(Version version) =>
            new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));

        private static void StartOtherApp(Intent intent)
        {
            // Needed because the context is not an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            // When no app handles the intent, nothing happens.
            try
            {
                Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
            }
        }

        /// <summary>
        /// Registered for the whole application in the constructor, so it sees every activity's
        /// lifecycle from then on.
        /// </summary>
        private sealed class ForegroundTracker : Java.Lang.Object, Android.App.Application.IActivityLifecycleCallbacks
        {
            public HashSet<Activity> ResumedActivities { get; } = new HashSet<Activity>();

            public void OnActivityResumed(Activity activity) => ResumedActivities.Add(activity);

            /// <summary>
            /// A paused activity no longer counts as in the foreground.
            /// </summary>
            public void OnActivityPaused(Activity activity) => ResumedActivities.Remove(activity);

            public void OnActivityDestroyed(Activity activity) => ResumedActivities.Remove(activity);

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
            }

            public void OnActivityStarted(Activity activity)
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
}
