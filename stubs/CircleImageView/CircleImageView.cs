// Stand-in of hdodenhof's CircleImageView, written for this project: an image view that would show its image in a
// circle; here, as any image view, it keeps what it was given to show and draws nothing.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace De.Hdodenhof.CircleImageView
{
    public partial class CircleImageView : ImageView
    {
        public CircleImageView(Context context) : base(context)
        {
        }

        public CircleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CircleImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
