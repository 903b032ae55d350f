// Stand-in of Lottie for Android (Com.Airbnb.Lottie), written for this project: an animation view keeps the
// animation it was given and whether it plays; nothing is drawn, and an animation that does not repeat ends at once.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using AndroidX.AppCompat.Widget;

namespace Com.Airbnb.Lottie
{
    public partial class LottieAnimationView : AppCompatImageView
    {
        public LottieAnimationView(Context context) : base(context)
        {
        }

        public LottieAnimationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected LottieAnimationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The asset name of the animation.</summary>
        public string Animation { get; private set; }

        /// <summary>How many times the animation repeats; -1 repeats it until it is cancelled.</summary>
        public int RepeatCount { get; set; }

        public bool IsAnimating { get; private set; }

        public void SetAnimation(string assetName) => Animation = assetName;

        /// <summary>Plays the animation: one that repeats forever plays until it is paused or cancelled, any other ends at once.</summary>
        public void PlayAnimation() => IsAnimating = RepeatCount < 0;

        public void PauseAnimation() => IsAnimating = false;

        public void CancelAnimation() => IsAnimating = false;
    }
}
