/*
 * Glide request listener attached when DoesGlideHasListener is set. Both callbacks return false,
 * which under Glide's contract lets Glide continue its normal handling of the target.
 */
using Android.Graphics.Drawables;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Java.Lang;

namespace VALBETRA.Droid.Helpers.ImageLoading
{
    public class LoadingListener : Object, IRequestListener
    {
        public bool OnLoadFailed(GlideException e, Object model, ITarget target, bool isFirstResource)
        {
            return false;
        }
        
        bool IRequestListener.OnResourceReady(Object resource, Object model, ITarget target, DataSource dataSource, bool isFirstResource)
        {
            if (!(resource is Drawable))
            {
                return false;
            }
            
            return false;
        }
    }
}
