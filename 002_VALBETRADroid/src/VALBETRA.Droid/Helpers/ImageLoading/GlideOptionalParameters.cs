/*
 * Option bag passed from callers through ImageHelper to the loaders. Most properties are read by
 * one step of SetGlideSource. PlaceholderScaleType is used only by ImageHelper when the URL is
 * empty.
 */
using Android.Widget;
using VALBETRA.Droid.Enums;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public class GlideOptionalParameters
    {
        public string Placeholder { get; set; }
        public TransformEnum Transform { get; set; }
        public bool SkipMemoryCache { get; set; }
        public ScaleTypeEnum ScaleType { get; set; }
        public GlideAnim GlideAnimType { get; set; }
        public ImageView.ScaleType PlaceholderScaleType { get; set; }
        public bool DoesGlideHasListener { get; set; }
        public GlideCacheStrategy GlideCacheStrategy { get; set; }
        public bool ShowPreloader { get; set; }
        public string ThumbnailUrl { get; set; }
        public TransformEnum ThumbnailTransform { get; set; }
    }
}
