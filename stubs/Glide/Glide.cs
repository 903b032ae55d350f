// Stand-in of Glide (Bumptech.Glide), written for this project: there is no image decoding or download here, so
// Glide loads nothing. A request into an image view shows its placeholder at once; then, on the main looper, as a
// real load would end: a drawable resource "loads" (the resources' blank drawable that keeps its id) and the
// listener hears OnResourceReady, while any other model (an address, a file, a content uri) fails as a load that
// fetched nothing: the error drawable, if any, replaces the placeholder and the listener hears OnLoadFailed.
using System;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;

namespace Bumptech.Glide
{
    public partial class Glide : Java.Lang.Object
    {
        public static RequestManager With(Context context) => new RequestManager(context);
    }

    public partial class RequestManager : Java.Lang.Object
    {
        internal RequestManager(Context context)
        {
            Context = context;
        }

        internal Context Context { get; }

        public RequestBuilder Load(string model) => new RequestBuilder(this, model == null ? null : new Java.Lang.String(model));

        public RequestBuilder Load(int resourceId) => new RequestBuilder(this, new Java.Lang.Integer(resourceId));

        public RequestBuilder Load(Java.IO.File file) => new RequestBuilder(this, file);

        public RequestBuilder Load(Android.Net.Uri uri) => new RequestBuilder(this, uri);

        public RequestBuilder Load(Java.Lang.Object model) => new RequestBuilder(this, model);

        /// <summary>Cancels the view's request and clears its image.</summary>
        public void Clear(View view)
        {
            if (view is not ImageView imageView) return;
            RequestBuilder.Pending.Remove(imageView);
            imageView.SetImageDrawable(null);
        }
    }

    public partial class RequestBuilder : Java.Lang.Object
    {
        /// <summary>The request each image view waits for; a newer request or Clear replaces it.</summary>
        internal static readonly ConditionalWeakTable<ImageView, RequestBuilder> Pending = new ConditionalWeakTable<ImageView, RequestBuilder>();

        private readonly RequestManager _manager;
        private readonly Java.Lang.Object _model;
        private readonly RequestOptions _options = new RequestOptions();
        private IRequestListener _listener;

        internal RequestBuilder(RequestManager manager, Java.Lang.Object model)
        {
            _manager = manager;
            _model = model;
        }

        public RequestBuilder Apply(RequestOptions options)
        {
            _options.Merge(options);
            return this;
        }

        public RequestBuilder Thumbnail(RequestBuilder thumbnailRequest) => this;

        public RequestBuilder Transition(TransitionOptions transitionOptions) => this;

        public RequestBuilder Listener(IRequestListener requestListener)
        {
            _listener = requestListener;
            return this;
        }

        public ITarget Into(ImageView view)
        {
            var target = new ImageViewTarget(view);
            Pending.AddOrUpdate(view, this);
            view.SetImageDrawable(_options.PlaceholderDrawable);
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (!Pending.TryGetValue(view, out var current) || current != this) return;
                Pending.Remove(view);
                Complete(target);
            });
            return target;
        }

        /// <summary>Loads into the memory cache: here there is nothing to load.</summary>
        public void Preload()
        {
        }

        private void Complete(ImageViewTarget target)
        {
            var resources = _manager.Context?.Resources ?? Android.Content.Res.Resources.App;
            Drawable drawable = null;
            if (_model is Java.Lang.Integer id)
            {
                try
                {
                    drawable = resources.GetDrawable(id.IntValue());
                }
                catch (Android.Content.Res.Resources.NotFoundException)
                {
                }
            }
            if (drawable != null)
            {
                if (_listener == null || !_listener.OnResourceReady(drawable, _model, target, DataSource.Local, true)) target.View.SetImageDrawable(drawable);
                return;
            }
            var error = new GlideException("Failed to load resource: nothing is fetched or decoded here (" + _model + ")");
            if ((_listener == null || !_listener.OnLoadFailed(error, _model, target, true)) && _options.ErrorId != 0)
            {
                target.View.SetImageResource(_options.ErrorId);
            }
        }

        private sealed class ImageViewTarget : Java.Lang.Object, ITarget
        {
            public ImageViewTarget(ImageView view)
            {
                View = view;
            }

            public ImageView View { get; }
        }
    }

    public abstract partial class TransitionOptions : Java.Lang.Object
    {
    }

    public partial class GenericTransitionOptions : TransitionOptions
    {
        public static GenericTransitionOptions WithNoTransition() => new GenericTransitionOptions();
    }
}

namespace Bumptech.Glide.Load.Resource.Drawable
{
    public partial class DrawableTransitionOptions : TransitionOptions
    {
        public static DrawableTransitionOptions WithCrossFade() => new DrawableTransitionOptions();
    }
}

namespace Bumptech.Glide.Request
{
    /// <summary>The options of a request; of these only the placeholder and the error drawable show here.</summary>
    public partial class RequestOptions : Java.Lang.Object
    {
        internal Drawable PlaceholderDrawable { get; private set; }

        internal int ErrorId { get; private set; }

        public RequestOptions CenterCrop() => this;

        public RequestOptions FitCenter() => this;

        public RequestOptions Transform(Load.Resource.Bitmap.BitmapTransformation transformation) => this;

        public RequestOptions Override(int width, int height) => this;

        public RequestOptions SkipMemoryCache(bool skip) => this;

        public RequestOptions SetDiskCacheStrategy(DiskCacheStrategy strategy) => this;

        public RequestOptions Placeholder(Drawable drawable)
        {
            PlaceholderDrawable = drawable;
            return this;
        }

        public RequestOptions Error(int resourceId)
        {
            ErrorId = resourceId;
            return this;
        }

        internal void Merge(RequestOptions other)
        {
            PlaceholderDrawable = other.PlaceholderDrawable ?? PlaceholderDrawable;
            ErrorId = other.ErrorId != 0 ? other.ErrorId : ErrorId;
        }
    }

    public interface IRequestListener : Android.Runtime.IJavaObject
    {
        bool OnLoadFailed(GlideException e, Java.Lang.Object model, ITarget target, bool isFirstResource);

        bool OnResourceReady(Java.Lang.Object resource, Java.Lang.Object model, ITarget target, DataSource dataSource, bool isFirstResource);
    }
}

namespace Bumptech.Glide.Request.Target
{
    /// <summary>Where a request puts what it loaded.</summary>
    public interface ITarget : Android.Runtime.IJavaObject
    {
    }
}

namespace Bumptech.Glide.Load
{
    /// <summary>Where a loaded resource came from.</summary>
    public sealed partial class DataSource : Java.Lang.Object
    {
        private DataSource(string name)
        {
            Name = name;
        }

        public static DataSource Local { get; } = new DataSource("LOCAL");

        public string Name { get; }

        public override string ToString() => Name;
    }
}

namespace Bumptech.Glide.Load.Engine
{
    public sealed partial class DiskCacheStrategy : Java.Lang.Object
    {
        private DiskCacheStrategy()
        {
        }

        public static DiskCacheStrategy All { get; } = new DiskCacheStrategy();

        public static DiskCacheStrategy None { get; } = new DiskCacheStrategy();

        public static DiskCacheStrategy Data { get; } = new DiskCacheStrategy();

        public static DiskCacheStrategy Resource { get; } = new DiskCacheStrategy();
    }

    public partial class GlideException : Java.Lang.Exception
    {
        public GlideException(string message) : base(message)
        {
        }
    }
}

namespace Bumptech.Glide.Load.Resource.Bitmap
{
    /// <summary>A transformation of a loaded bitmap; no bitmap is decoded here, so Glide applies none.</summary>
    public abstract partial class BitmapTransformation : Java.Lang.Object
    {
        protected BitmapTransformation()
        {
        }

        protected BitmapTransformation(Context context)
        {
        }

        protected abstract Android.Graphics.Bitmap Transform(Engine.BitmapRecycle.IBitmapPool pool, Android.Graphics.Bitmap toTransform, int outWidth, int outHeight);

        /// <summary>Adds what tells this transformation apart to the key of the cached result.</summary>
        public abstract void UpdateDiskCacheKey(Java.Security.MessageDigest messageDigest);
    }

    public static partial class TransformationUtils
    {
        /// <summary>The bitmap centred and cut to the circle inscribed in width x height; the pixels outside it are transparent.</summary>
        public static Android.Graphics.Bitmap CircleCrop(Engine.BitmapRecycle.IBitmapPool pool, Android.Graphics.Bitmap inBitmap, int destWidth, int destHeight)
        {
            var size = Math.Min(destWidth, destHeight);
            var scale = Math.Max((float)size / inBitmap.Width, (float)size / inBitmap.Height);
            var source = new int[inBitmap.Width * inBitmap.Height];
            inBitmap.GetPixels(source, 0, inBitmap.Width, 0, 0, inBitmap.Width, inBitmap.Height);
            var pixels = new int[size * size];
            var radius = size / 2f;
            for (var y = 0; y < size; y++)
            {
                for (var x = 0; x < size; x++)
                {
                    var dx = x + 0.5f - radius;
                    var dy = y + 0.5f - radius;
                    if (dx * dx + dy * dy > radius * radius) continue;
                    var sx = Math.Min(inBitmap.Width - 1, (int)((x - radius) / scale + inBitmap.Width / 2f));
                    var sy = Math.Min(inBitmap.Height - 1, (int)((y - radius) / scale + inBitmap.Height / 2f));
                    pixels[y * size + x] = source[Math.Max(0, sy) * inBitmap.Width + Math.Max(0, sx)];
                }
            }
            var result = pool.Get(size, size, Android.Graphics.Bitmap.Config.Argb8888);
            result.SetPixels(pixels, 0, size, 0, 0, size, size);
            return result;
        }
    }
}

namespace Bumptech.Glide.Load.Engine.BitmapRecycle
{
    /// <summary>Where transformations take the bitmaps they draw into.</summary>
    public interface IBitmapPool : Android.Runtime.IJavaObject
    {
        Android.Graphics.Bitmap Get(int width, int height, Android.Graphics.Bitmap.Config config);
    }
}
