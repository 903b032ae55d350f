// Stand-in of Plugin.FirebasePushNotification, written for this project: there is no Firebase messaging here, so the
// plugin issues a token of its own (a random one) when it is initialised, and keeps the handler and the event
// handlers the app registers. No push arrives unless the host hands one over (RegisterData, as Firebase does); the
// default handler then builds its notification and shows it through the device's notification manager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using AndroidX.Core.App;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationImplementation();
    }

    public interface IFirebasePushNotification
    {
        /// <summary>The device's push token, once the plugin is initialised.</summary>
        string Token { get; }

        IPushNotificationHandler NotificationHandler { get; set; }

        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
    }

    public static class FirebasePushNotificationManager
    {
        private static FirebasePushNotificationImplementation Plugin => (FirebasePushNotificationImplementation)CrossFirebasePushNotification.Current;

        /// <summary>Issues the token (a new one when there is none or it is reset) and tells OnTokenRefresh.</summary>
        public static void Initialize(Context context, bool resetToken)
        {
            if (Plugin.Token == null || resetToken) Plugin.RefreshToken();
        }

        /// <summary>A push that arrives: the received handlers are told and the notification handler shows it.</summary>
        public static void RegisterData(IDictionary<string, object> data)
        {
            Plugin.RaiseReceived(data);
            Plugin.NotificationHandler?.OnReceived(data);
        }

        /// <summary>An intent that opened the app from one of the plugin's notifications tells the opened handlers.</summary>
        public static void ProcessIntent(Activity activity, Intent intent, bool doNotParseFCMNotification = false)
        {
            var extras = intent?.Extras;
            if (extras == null || !extras.ContainsKey(DefaultPushNotificationHandler.ActionNotificationIdKey)) return;
            var parameters = extras.KeySet().Where(k => extras.Get(k) != null).ToDictionary(k => k, k => (object)extras.Get(k).ToString());
            var response = new NotificationResponse(parameters);
            Plugin.RaiseOpened(response);
            Plugin.NotificationHandler?.OnOpened(response);
        }
    }

    internal sealed class FirebasePushNotificationImplementation : IFirebasePushNotification
    {
        public string Token { get; private set; }

        public IPushNotificationHandler NotificationHandler { get; set; }

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        internal void RefreshToken()
        {
            Token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_')
                + ":" + Guid.NewGuid().ToString("N");
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(Token));
        }

        internal void RaiseReceived(IDictionary<string, object> data) => OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));

        internal void RaiseOpened(NotificationResponse response) =>
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(response.Data));
    }

    public interface IPushNotificationHandler
    {
        void OnOpened(NotificationResponse response);

        void OnReceived(IDictionary<string, object> parameters);
    }

    /// <summary>Builds a notification for each push (its title and body) and shows it on the device.</summary>
    public class DefaultPushNotificationHandler : IPushNotificationHandler
    {
        private static int _lastNotificationId;

        public const string ActionNotificationIdKey = "action_notification_id";
        public const string TitleKey = "title";
        public const string BodyKey = "body";

        public virtual void OnOpened(NotificationResponse response)
        {
        }

        public virtual void OnReceived(IDictionary<string, object> parameters)
        {
            var builder = new NotificationCompat.Builder(Application.Context, "PushNotificationChannel")
                .SetContentTitle(parameters.TryGetValue(TitleKey, out var title) ? title?.ToString() : null)
                .SetContentText(parameters.TryGetValue(BodyKey, out var body) ? body?.ToString() : null);
            OnBuildNotification(builder, parameters);
            var manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            manager.Notify(Interlocked.Increment(ref _lastNotificationId), builder.Build());
        }

        public virtual void OnBuildNotification(NotificationCompat.Builder notificationBuilder, IDictionary<string, object> parameters)
        {
        }
    }

    public class NotificationResponse
    {
        public NotificationResponse(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }
}
