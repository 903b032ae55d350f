using Android.App;
using Android.Content;

namespace VALBETRA.Droid.Helpers
{
    public static class ContextExtensions
    {
        /// <summary>
        /// The activity a view's context belongs to, through the context wrappers around it; null when there is none.
        /// </summary>
        public static Activity GetActivity(this Context context)
        {
            while (context != null)
            {
                if (context is Activity activity)
                    return activity;

                context = (context as ContextWrapper)?.BaseContext;
            }

            return null;
        }
    }
}
