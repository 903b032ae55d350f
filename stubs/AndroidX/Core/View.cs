// Stand-in of the AndroidX libraries (core), written for this project: the window insets (the stand-in device's
// status bar and navigation bar, which the app may draw behind) and the view compat helpers.
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Core.View
{
    public interface IOnApplyWindowInsetsListener : IJavaObject
    {
        WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets);
    }

    /// <summary>The system bars' insets: the stand-in device has a 24dp status bar and a 48dp navigation bar.</summary>
    public partial class WindowInsetsCompat : Java.Lang.Object
    {
        private readonly Graphics.Insets _systemBars;

        internal WindowInsetsCompat(Graphics.Insets systemBars)
        {
            _systemBars = systemBars;
        }

        public static WindowInsetsCompat Consumed { get; } = new WindowInsetsCompat(Graphics.Insets.None);

        internal static WindowInsetsCompat OfDevice(Android.Content.Res.Resources resources)
        {
            var density = resources.DisplayMetrics.Density;
            return new WindowInsetsCompat(Graphics.Insets.Of(0, (int)(24 * density), 0, (int)(48 * density)));
        }

        public Graphics.Insets GetInsets(int typeMask) => (typeMask & Type.SystemBars()) != 0 ? _systemBars : Graphics.Insets.None;

        public static partial class Type
        {
            public static int SystemBars() => 1 | 2;
        }
    }

    public partial class WindowInsetsControllerCompat : Java.Lang.Object
    {
        private readonly Window _window;

        public WindowInsetsControllerCompat(Window window, Android.Views.View view)
        {
            _window = window;
        }

        /// <summary>Whether the status bar's icons are dark, for a light status bar.</summary>
        public bool AppearanceLightStatusBars
        {
            get => _window.LightStatusBars;
            set => _window.LightStatusBars = value;
        }
    }

    public static partial class WindowCompat
    {
        public static void SetDecorFitsSystemWindows(Window window, bool decorFitsSystemWindows) => window.DecorFitsSystemWindows = decorFitsSystemWindows;

        public static WindowInsetsControllerCompat GetInsetsController(Window window, Android.Views.View view) => new WindowInsetsControllerCompat(window, view);
    }

    public static partial class ViewCompat
    {
        public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;

        public static void SetNestedScrollingEnabled(Android.Views.View view, bool enabled) => view.NestedScrollingEnabled = enabled;

        /// <summary>Sets the listener, which hears the device's insets on the main looper, once the view is laid out.</summary>
        public static void SetOnApplyWindowInsetsListener(Android.Views.View view, IOnApplyWindowInsetsListener listener)
        {
            if (listener == null) return;
            new Handler(Looper.MainLooper).Post(() => listener.OnApplyWindowInsets(view, WindowInsetsCompat.OfDevice(view.Resources)));
        }
    }
}

namespace AndroidX.Core.Graphics
{
    public sealed partial class Insets : Java.Lang.Object
    {
        public readonly int Left;
        public readonly int Top;
        public readonly int Right;
        public readonly int Bottom;

        private Insets(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public static Insets None { get; } = new Insets(0, 0, 0, 0);

        public static Insets Of(int left, int top, int right, int bottom) => new Insets(left, top, right, bottom);
    }
}
