// Stand-in of Mono.Android (the Android host), written for this project: geometry, colour filters and the
// canvas, which records nothing: nothing is drawn here.
namespace Android.Graphics
{
    public partial class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;
    }

    public partial class ColorFilter : Java.Lang.Object
    {
    }

    public partial class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        public Color Color { get; }

        public PorterDuff.Mode Mode { get; }
    }

    public partial class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            Clear,
            Src,
            Dst,
            SrcOver,
            DstOver,
            SrcIn,
            DstIn,
            SrcOut,
            DstOut,
            SrcAtop,
            DstAtop,
            Xor,
            Darken,
            Lighten,
            Multiply,
            Screen,
            Add,
            Overlay
        }
    }

    /// <summary>Records nothing: nothing is drawn here. It keeps only its save count.</summary>
    public partial class Canvas : Java.Lang.Object
    {
        private int _saveCount = 1;

        public int Save() => _saveCount++;

        public void RestoreToCount(int saveCount) => _saveCount = saveCount;

        public bool ClipPath(Path path) => true;
    }
}
