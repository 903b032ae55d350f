// Stand-in of Mono.Android (the Android host), written for this project: an image view keeps what it was
// given to show (a drawable, a resource id, a bitmap, a uri) and its tint; nothing is decoded or drawn.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            var src = attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "src") ?? attrs?.GetAttributeValue(AttributeSet.AppNamespace, "srcCompat");
            if (src != null) Drawable = AttributeSet.ToDrawable(context, src);
        }

        /// <summary>
        /// defStyleRes is dropped here; Android passes it on to the base view.
        /// </summary>
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs, defStyleAttr)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Drawable Drawable { get; private set; }

        /// <summary>The bitmap it shows, when it was given one.</summary>
        public Bitmap Bitmap { get; private set; }

        public Android.Net.Uri ImageUri { get; private set; }

        private ScaleType _scaleType = ScaleType.FitCenter;

        /// <summary>The largest size the view takes; unbounded unless set.</summary>
        public int MaxWidth { get; set; } = int.MaxValue;

        public int MaxHeight { get; set; } = int.MaxValue;

        public ColorStateList ImageTintList { get; set; }

        public ColorFilter ColorFilter { get; private set; }

        public int ImageAlpha { get; set; } = 255;

        public bool AdjustViewBounds { get; set; }

        public virtual void SetImageResource(int resId) => SetImageDrawable(resId == 0 ? null : Resources.GetDrawable(resId));

        public virtual void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            Bitmap = (drawable as BitmapDrawable)?.Bitmap;
            ImageUri = null;
        }

        public virtual void SetImageBitmap(Bitmap bm)
        {
            Drawable = bm == null ? null : new BitmapDrawable(Resources, bm);
            Bitmap = bm;
            ImageUri = null;
        }

        public virtual void SetImageURI(Android.Net.Uri uri)
        {
            // Nothing is read from the uri: the drawable is a transparent placeholder, whereas
            // Android loads the image the uri names.
            Drawable = uri == null ? null : new ColorDrawable(Color.Transparent);
            Bitmap = null;
            ImageUri = uri;
        }

        public ScaleType GetScaleType() => _scaleType;

        public void SetScaleType(ScaleType scaleType) => _scaleType = scaleType;

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);

        public void SetColorFilter(Color color) => SetColorFilter(color, PorterDuff.Mode.SrcAtop);

        public void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;

        public void ClearColorFilter() => ColorFilter = null;

        public enum ScaleType
        {
            Matrix,
            FitXy,
            FitStart,
            FitCenter,
            FitEnd,
            Center,
            CenterCrop,
            CenterInside
        }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Clickable = true;
        }

        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace Android.Graphics
{
    /// <summary>A bitmap in memory: its size and its ARGB pixels (there is no image decoding here, so none comes from a file).</summary>
    public partial class Bitmap : Java.Lang.Object
    {
        private Bitmap(int width, int height, Config config)
        {
            Width = width;
            Height = height;
            BitmapConfig = config;
        }

        public int Width { get; }

        public int Height { get; }

        public Config BitmapConfig { get; }

        public bool IsRecycled { get; private set; }

        public void Recycle() => IsRecycled = true;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);

        /// <summary>
        /// Always a new object with src's config; Android may hand back src itself when the size is
        /// unchanged and src is immutable.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.BitmapConfig);

        public partial class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();

            public static Config Rgb565 { get; } = new Config();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            // res is ignored, so the intrinsic size is the bitmap's own; Android uses res to scale
            // the bitmap to the screen density.
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;

        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }
}
