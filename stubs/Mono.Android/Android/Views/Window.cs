// Stand-in of Mono.Android (the Android host), written for this project: an activity's or dialog's window,
// its decor view holding the content, and the device's window manager and display.
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 0x2,
        NotFocusable = 0x8,
        NotTouchable = 0x10,
        KeepScreenOn = 0x80,
        LayoutNoLimits = 0x200,
        Fullscreen = 0x400,
        Secure = 0x2000,
        TranslucentStatus = 0x04000000,
        TranslucentNavigation = 0x08000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    public partial class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            Context = context;
            DecorView = new FrameLayout(context) { LayoutParameters = new ViewGroup.LayoutParams(-1, -1) };
            ContentParent = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            ((ViewGroup)DecorView).AddView(ContentParent, new ViewGroup.LayoutParams(-1, -1));
        }

        public Context Context { get; }

        public IWindowManager WindowManager => Android.App.ActivityThread.WindowManagerOf(Context);

        public View DecorView { get; }

        internal ViewGroup ContentParent { get; }

        /// <summary>
        /// Flags are kept on the window only; Android's AddFlags, ClearFlags and SetFlags change
        /// Attributes.Flags, which this stub's params do not carry.
        /// </summary>
        public WindowManagerFlags Flags { get; private set; }

        public SoftInput SoftInputMode { get; private set; }

        public Color StatusBarColor { get; set; }

        public Color NavigationBarColor { get; set; }

        /// <summary>Whether the content stays clear of the system bars (false: it is drawn behind them and takes their insets).</summary>
        public bool DecorFitsSystemWindows { get; set; } = true;

        /// <summary>Whether the status bar is light, with dark icons.</summary>
        public bool LightStatusBars { get; set; }

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public View CurrentFocus => DecorView.FindFocus();

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);

        /// <summary>
        /// Stored on the window, not in Attributes.SoftInputMode, which stays unset; Android writes
        /// the mode into the window's attributes.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

        public void SetStatusBarColor(Color color) => StatusBarColor = color;

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) => DecorView.Background = drawable;

        public void SetBackgroundDrawableResource(int resId) => DecorView.SetBackgroundResource(resId);

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

        public T FindViewById<T>(int id) where T : View => DecorView.FindViewById<T>(id);
    }

    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(-1, -1)
        {
        }

        public GravityFlags Gravity { get; set; }

        /// <summary>
        /// Starts at 0 here; Android's default dim amount is 1.0.
        /// </summary>
        public float DimAmount { get; set; }

        public SoftInput SoftInputMode { get; set; }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public partial class Display : Java.Lang.Object
    {
        /// <summary>The stand-in device stays in portrait, as it was made.</summary>
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;

        public int Width => Resources().DisplayMetrics.WidthPixels;

        public int Height => Resources().DisplayMetrics.HeightPixels;

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            var metrics = Resources().DisplayMetrics;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.HeightPixels = metrics.HeightPixels;
            outMetrics.Density = metrics.Density;
            outMetrics.ScaledDensity = metrics.ScaledDensity;
            outMetrics.DensityDpi = metrics.DensityDpi;
            outMetrics.Xdpi = metrics.Xdpi;
            outMetrics.Ydpi = metrics.Ydpi;
        }

        /// <summary>
        /// Same numbers as GetMetrics; Android's real metrics cover the whole display, including
        /// the area the system bars take.
        /// </summary>
        public void GetRealMetrics(DisplayMetrics outMetrics) => GetMetrics(outMetrics);

        public void GetSize(Point outSize)
        {
            outSize.X = Width;
            outSize.Y = Height;
        }

        private static Android.Content.Res.Resources Resources() => Android.Content.Res.Resources.App;
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0x0,
        Left = 0x3,
        Right = 0x5,
        Top = 0x30,
        Bottom = 0x50,
        CenterVertical = 0x10,
        CenterHorizontal = 0x1,
        Center = 0x11,
        Start = 0x00800003,
        End = 0x00800005,
        FillHorizontal = 0x7,
        FillVertical = 0x70,
        Fill = 0x77
    }
}

namespace Android.Graphics
{
    public partial class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
