using System.Windows.Input;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using AndroidX.AppCompat.Widget;
using VALBETRA.Droid.Enums;
using VALBETRA.Droid.Helpers.ImageLoading;

namespace VALBETRA.Droid.Widgets
{
    /// <summary>
    /// An image view that loads its image from a link: a resource ("res:name"), a file, the device's media or the web,
    /// showing its placeholder while there is none and a small preview while the image loads.
    /// </summary>
    public class CustomImageView : AppCompatImageView
    {
        private string _imageUrl;

        public CustomImageView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CustomImageView(Context context) : base(context)
        {
        }

        public CustomImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The resource link ("res:name") shown when there is no image or it fails to load.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// A small preview of the image, shown while the image loads.
        /// </summary>
        public string LoadingPlaceholderImagePath { get; set; }

        /// <summary>
        /// Whether the image answers the user's taps and long taps.
        /// </summary>
        public bool EnableImageInteraction
        {
            get => Clickable;
            set
            {
                Clickable = value;
                LongClickable = value;
            }
        }

        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                _imageUrl = value;
                this.LoadImage(value, CreateOptionalParameters());
            }
        }

        /// <summary>
        /// Runs with true when an image arrives in the view, with false when the view is cleared.
        /// </summary>
        public ICommand ImageLoadedCommand { get; set; }

        /// <summary>
        /// How the image fits the view, set as a property as the view holders do.
        /// </summary>
        public new Android.Widget.ImageView.ScaleType ScaleType { get => GetScaleType(); set => SetScaleType(value); }

        public override void SetImageDrawable(Drawable drawable)
        {
            base.SetImageDrawable(drawable);
            ImageLoadedCommand?.Execute(drawable != null);
        }

        protected virtual TransformEnum Transform => TransformEnum.NoTransformation;

        private GlideOptionalParameters CreateOptionalParameters()
        {
            return new GlideOptionalParameters
            {
                Placeholder = Placeholder,
                PlaceholderScaleType = GetScaleType(),
                Transform = Transform,
                ThumbnailUrl = LoadingPlaceholderImagePath,
                ThumbnailTransform = Transform,
                GlideAnimType = GlideAnim.Animate
            };
        }
    }
}
