/*
 * Base for the Glide loaders. Each subclass builds a request for its own source and passes it
 * through SetGlideSource. That method first caps the decode size to the view's max dimensions,
 * then, only when optional parameters are given, layers placeholder, preloader, scale, transform,
 * transition, listener, cache and thumbnail options onto the same RequestBuilder. Each step either
 * applies a fresh RequestOptions or returns the builder unchanged, so any step can be skipped
 * without affecting the others.
 */
using Android.Graphics;
using Android.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Load.Resource.Bitmap;
using Bumptech.Glide.Load.Resource.Drawable;
using Bumptech.Glide.Request;
using VALBETRA.Droid.Enums;
using VALBETRA.Droid.Extensions;
using AndroidX.SwipeRefreshLayout.Widget;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public abstract class GlideImageLoader
    {
        /// <summary>
        /// Marks drawable names in image strings. It is used by the resource loader's Check and
        /// stripped by GetDrawableIdFromString.
        /// </summary>
        protected static string ResourcePrefix => "res:";

        /// <summary>
        /// One listener instance is shared by every request that asks for a listener.
        /// </summary>
        static readonly IRequestListener GlideLoggingListener = new LoadingListener();
        
        public abstract void Show(ImageView imageView, string url, GlideOptionalParameters optionalParameters = null);

        protected static RequestBuilder SetGlideSource(RequestBuilder builder, GlideOptionalParameters optionalParameters, ImageView imageView)
        {
            // Runs before the null check, so every request through here is capped whenever the
            // view has both a max width and a max height.
            builder = OverrideSize(builder, imageView);
            
            if (optionalParameters is null)
            {
                return builder;
            }
            
            // The steps run in a fixed order, with the thumbnail last because it builds a separate
            // request from its own URL.
            builder = SetPlaceholder(builder, optionalParameters);
            builder = SetPreloader(builder, optionalParameters, imageView);
            builder = SetGlideProperty(builder, optionalParameters);
            builder = SetGlideAnim(builder, optionalParameters);
            builder = SetGlideListener(builder, optionalParameters);
            builder = SetGlideCacheStrategy(builder, optionalParameters);
            builder = SetThumbnail(builder, optionalParameters, imageView);
            return builder;
        }
        
        /// <summary>
        /// Also called directly by GlideFromResourceLoader, which skips the rest of the pipeline.
        /// </summary>
        protected static RequestBuilder SetGlideProperty(RequestBuilder builder, GlideOptionalParameters optionalParameters)
        {
            builder = SetScaleType(builder, optionalParameters);
            builder = SetTransformation(builder, optionalParameters);
            return builder;
        }

        /// <summary>
        /// Only CenterCrop and FitCenter change anything. Any other ScaleType applies empty
        /// options.
        /// </summary>
        static RequestBuilder SetScaleType(RequestBuilder builder, GlideOptionalParameters optionalParameters)
        {
            var requestOptions = new RequestOptions();
            switch (optionalParameters.ScaleType)
            {
                case ScaleTypeEnum.CenterCrop:
                    requestOptions.CenterCrop();
                    break;
                case ScaleTypeEnum.FitCenter:
                    requestOptions.FitCenter();
                    break;
            }
            return builder.Apply(requestOptions);
        }
        
        static RequestBuilder SetTransformation(RequestBuilder builder, GlideOptionalParameters optionalParameters)
        {
            // NoTransformation and unregistered values map to null, leaving the builder untouched.
            var transformation = TransformationFactory.GetTransformation(optionalParameters.Transform);
            if (transformation is null)
            {
                return builder;
            }
            
            var requestOptions = new RequestOptions();
            requestOptions.Transform(transformation);
            return builder.Apply(requestOptions);
        }
        
        /// <summary>
        /// A view with no max set reports int.MaxValue. If either axis is unbounded, no override is
        /// applied. Example: 200 by int.MaxValue gives no override, while 200 by 150 decodes at
        /// 200x150.
        /// </summary>
        static RequestBuilder OverrideSize(RequestBuilder builder, ImageView imageView)
        {
            var requestOptions = new RequestOptions();
            if (imageView.MaxWidth == int.MaxValue || imageView.MaxHeight == int.MaxValue)
            {
                return builder;
            }
 
            requestOptions.Override(imageView.MaxWidth, imageView.MaxHeight);
            return builder.Apply(requestOptions);
        }

        /// <summary>
        /// The placeholder drawable is set as Glide's error image, shown when loading fails. The
        /// in-progress image is the preloader instead.
        /// </summary>
        static RequestBuilder SetPlaceholder(RequestBuilder builder, GlideOptionalParameters optionalParameters)
        {
            if (string.IsNullOrEmpty(optionalParameters.Placeholder))
            {
                return builder;
            }
            
            // Unknown names give id 0 and are ignored. Reflection exceptions propagate from
            // GetDrawableIdFromString.
            var placeholderId = optionalParameters.Placeholder.GetDrawableIdFromString();
            if (placeholderId == 0)
            {
                return builder;
            }

            var requestOptions = new RequestOptions();
            requestOptions.Error(placeholderId);
            return builder.Apply(requestOptions);
        }
        
        /// <summary>
        /// Uses a spinning CircularProgressDrawable as the in-progress placeholder: 2 dp stroke, 12
        /// dp radius, primary dark color.
        /// </summary>
        static RequestBuilder SetPreloader(RequestBuilder builder, GlideOptionalParameters optionalParameters, ImageView imageView)
        {
            if (!optionalParameters.ShowPreloader)
            {
                return builder;
            }
            
            var preloader = new CircularProgressDrawable(imageView.Context)
            {
                StrokeWidth = (float)PixelsConverter.DpToPx(2)
            };
            preloader.SetColorSchemeColors(Resource.Color.colorPrimaryDark.GetColorFromResources());
            preloader.CenterRadius = (float)PixelsConverter.DpToPx(12);
            // Started here, because a CircularProgressDrawable does not animate until Start is
            // called.
            preloader.Start();
            var requestOptions = new RequestOptions();
            requestOptions.Placeholder(preloader);
            return builder.Apply(requestOptions);
        }

        /// <summary>
        /// The thumbnail is loaded through Glide directly as a string model, not through
        /// GlideLoaderFactory, so no subclass-specific handling applies to it.
        /// </summary>
        static RequestBuilder SetThumbnail(RequestBuilder builder, GlideOptionalParameters optionalParameters, ImageView imageView)
        {
            if (string.IsNullOrWhiteSpace(optionalParameters.ThumbnailUrl))
            {
                return builder;
            }
            
            var thumbnailBuilder = Glide.With(imageView.Context).Load(optionalParameters.ThumbnailUrl);
            var thumbnailTransformation = TransformationFactory.GetTransformation(optionalParameters.ThumbnailTransform);
            if (thumbnailTransformation is null)
            {
                builder.Thumbnail(thumbnailBuilder);
                return builder;
            }
            
            var thumbnailTransformationRequestOptions = new RequestOptions();
            thumbnailTransformationRequestOptions.Transform(thumbnailTransformation);
            // When a thumbnail transform exists, the thumbnail also gets CenterCrop. Without one,
            // it is attached with no options.
            thumbnailTransformationRequestOptions.CenterCrop();
            thumbnailBuilder.Apply(thumbnailTransformationRequestOptions);
            builder.Thumbnail(thumbnailBuilder);
            return builder;
        }
        
        /// <summary>
        /// NoAnim disables transitions and Animate cross-fades. Any other value keeps Glide's
        /// default transition.
        /// </summary>
        static RequestBuilder SetGlideAnim(RequestBuilder builder, GlideOptionalParameters optionalParameters)
        {
            switch (optionalParameters.GlideAnimType)
            {
                case GlideAnim.NoAnim:
                    return builder.Transition(GenericTransitionOptions.WithNoTransition());
                case GlideAnim.Animate:
                    return builder.Transition(DrawableTransitionOptions.WithCrossFade());
            }

            return builder;
        }
        
        static RequestBuilder SetGlideListener(RequestBuilder builder, GlideOptionalParameters optionalParameters)
        {
            if (!optionalParameters.DoesGlideHasListener)
            {
                return builder;
            }

            // Attaches the shared LoadingListener only when DoesGlideHasListener is true.
            return builder.Listener(GlideLoggingListener);
        }
        
        static RequestBuilder SetGlideCacheStrategy(RequestBuilder builder, GlideOptionalParameters optionalParameters)
        {
            var requestOptions = new RequestOptions();
            // SkipMemoryCache is applied on every request that has parameters, including a false
            // value.
            requestOptions.SkipMemoryCache(optionalParameters.SkipMemoryCache);
            switch (optionalParameters.GlideCacheStrategy)
            {
                case GlideCacheStrategy.All:
                    requestOptions.SetDiskCacheStrategy(DiskCacheStrategy.All);
                    break;
                case GlideCacheStrategy.None:
                    requestOptions.SetDiskCacheStrategy(DiskCacheStrategy.None);
                    break;
                // The enum names differ from Glide's: Result maps to DiskCacheStrategy.Data and
                // Source to DiskCacheStrategy.Resource. Check this mapping before changing either
                // side. Other values leave the disk strategy at its default.
                case GlideCacheStrategy.Result:
                    requestOptions.SetDiskCacheStrategy(DiskCacheStrategy.Data);
                    break;
                case GlideCacheStrategy.Source:
                    requestOptions.SetDiskCacheStrategy(DiskCacheStrategy.Resource);
                    break;
            }
            return builder.Apply(requestOptions);
        }
    }
}
