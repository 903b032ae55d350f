using Android.Content;
using Android.Runtime;
using Android.Util;
using VALBETRA.Droid.Enums;

namespace VALBETRA.Droid.Widgets
{
    /// <summary>
    /// A <see cref="CustomImageView"/> that shows its image cut to a circle (the users' photos).
    /// </summary>
    public class RoundedCustomImageView : CustomImageView
    {
        public RoundedCustomImageView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public RoundedCustomImageView(Context context) : base(context)
        {
        }

        public RoundedCustomImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override TransformEnum Transform => TransformEnum.CircleTransformation;
    }
}
