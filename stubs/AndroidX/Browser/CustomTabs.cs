// Stand-in of the AndroidX libraries (browser), written for this project: a custom tab opens a page in the browser,
// another app: its intent (a VIEW of the address) goes to the stand-in's sent intents.
using Android.Content;

namespace AndroidX.Browser.CustomTabs
{
    public partial class CustomTabsIntent : Java.Lang.Object
    {
        /// <summary>
        /// The colorScheme argument is ignored: the toolbar color goes to the intent's plain
        /// toolbar color extra for every scheme, unlike AndroidX, which keeps separate params for
        /// each color scheme.
        /// </summary>
        public const int ColorSchemeLight = 1;

        private CustomTabsIntent(Intent intent)
        {
            Intent = intent;
        }

        public Intent Intent { get; }

        public void LaunchUrl(Context context, Android.Net.Uri url)
        {
            Intent.SetData(url);
            context.StartActivity(Intent);
        }

        public sealed partial class Builder : Java.Lang.Object
        {
            private readonly Intent _intent = new Intent(Intent.ActionView);

            public Builder SetColorSchemeParams(int colorScheme, CustomTabColorSchemeParams @params)
            {
                if (@params.ToolbarColor != null) _intent.PutExtra("android.support.customtabs.extra.TOOLBAR_COLOR", @params.ToolbarColor.Value);
                return this;
            }

            public Builder SetUrlBarHidingEnabled(bool enabled)
            {
                _intent.PutExtra("android.support.customtabs.extra.ENABLE_URLBAR_HIDING", enabled);
                return this;
            }

            public CustomTabsIntent Build() => new CustomTabsIntent(_intent);
        }
    }

    public sealed partial class CustomTabColorSchemeParams : Java.Lang.Object
    {
        private CustomTabColorSchemeParams(int? toolbarColor)
        {
            ToolbarColor = toolbarColor;
        }

        internal int? ToolbarColor { get; }

        public sealed partial class Builder : Java.Lang.Object
        {
            private int? _toolbarColor;

            public Builder SetToolbarColor(int color)
            {
                _toolbarColor = color;
                return this;
            }

            public CustomTabColorSchemeParams Build() => new CustomTabColorSchemeParams(_toolbarColor);
        }
    }
}
