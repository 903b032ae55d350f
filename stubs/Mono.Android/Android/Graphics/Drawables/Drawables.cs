// Stand-in of Mono.Android (the Android host), written for this project: the drawables the app builds in code (a
// gradient or solid shape, layers, a clip), paths, blend filters and bitmaps' pixels; each keeps what it was made
// of and draws nothing. There is no image decoding or encoding: no stream decodes to a bitmap, none compresses.
using System;
namespace Android.Graphics.Drawables
{
    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3
    }

    public partial class GradientDrawable : Drawable
    {
        public enum Orientation
        {
            TopBottom,
            TrBl,
            RightLeft,
            BrTl,
            BottomTop,
            BlTr,
            LeftRight,
            TlBr
        }

        public GradientDrawable()
        {
        }

        public GradientDrawable(Orientation orientation, int[] colors)
        {
            GradientOrientation = orientation;
            Colors = colors;
        }

        public Orientation GradientOrientation { get; private set; } = Orientation.TopBottom;

        /// <summary>The gradient's colours, or the one solid colour.</summary>
        public int[] Colors { get; private set; }

        public float CornerRadius { get; private set; }

        public ShapeType Shape { get; private set; }

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        /// <summary>The corners' radii: top-left, top-right, bottom-right, bottom-left, each as an x and a y radius.</summary>
        public float[] CornerRadii { get; private set; }

        public void SetCornerRadii(float[] radii) => CornerRadii = radii;

        public int StrokeWidth { get; private set; }

        public int StrokeColor { get; private set; }

        public void SetStroke(int width, int color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetColor(int argb) => Colors = new[] { argb };

        public void SetShape(ShapeType shape) => Shape = shape;
    }

    public partial class LayerDrawable : Drawable
    {
        private readonly Rect[] _insets;

        public LayerDrawable(Drawable[] layers)
        {
            Layers = layers;
            _insets = new Rect[layers.Length];
            for (var i = 0; i < layers.Length; i++) _insets[i] = new Rect();
        }

        public Drawable[] Layers { get; }

        public void SetLayerInsetTop(int index, int top) => _insets[index].Top = top;
    }

    /// <summary>A drawable shown clipped to its level (0 shows nothing, 10000 all of it).</summary>
    public partial class ClipDrawable : Drawable
    {
        public ClipDrawable(Drawable drawable, int gravity, int orientation)
        {
            Drawable = drawable;
        }

        public Drawable Drawable { get; }
    }
}

namespace Android.Graphics
{
    /// <summary>A path: nothing is drawn here, so it keeps no geometry.</summary>
    public partial class Path : Java.Lang.Object
    {
        public enum Direction
        {
            Cw,
            Ccw
        }

        public void Reset()
        {
        }

        public void AddRoundRect(RectF rect, float[] radii, Direction dir)
        {
        }
    }

    public partial class RectF : Java.Lang.Object
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public enum BlendMode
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
        Plus,
        Modulate,
        Screen,
        Overlay,
        Darken,
        Lighten,
        Multiply
    }

    public partial class BlendModeColorFilter : ColorFilter
    {
        public BlendModeColorFilter(int color, BlendMode mode)
        {
            Color = color;
            Mode = mode;
        }

        public int Color { get; }

        public BlendMode Mode { get; }
    }

    /// <summary>There is no image decoding here: no stream decodes to a bitmap.</summary>
    public static partial class BitmapFactory
    {
        public static Bitmap DecodeStream(System.IO.Stream stream) => null;
    }

    public partial class Bitmap
    {
        private int[] _pixels;

        private int[] Pixels => _pixels ??= new int[Width * Height];

        /// <summary>Copies the pixels of the rectangle (x, y, width, height) into pixels, a row every stride.</summary>
        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (var row = 0; row < height; row++) Array.Copy(Pixels, (y + row) * Width + x, pixels, offset + row * stride, width);
        }

        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (var row = 0; row < height; row++) Array.Copy(pixels, offset + row * stride, Pixels, (y + row) * Width + x, width);
        }

        /// <summary>There is no image encoding here: nothing is written, and the answer is false.</summary>
        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream) => false;

        public sealed partial class CompressFormat : Java.Lang.Object
        {
            private CompressFormat()
            {
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat();

            public static CompressFormat Png { get; } = new CompressFormat();
        }
    }
}
