// Stand-in of Mono.Android (the Android host), written for this project: view animations, which end at once and
// leave the view where it was (nothing is drawn, so nothing moves on the way).
namespace Android.Views.Animations
{
    public abstract partial class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
    }

    public partial class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
        }
    }
}

namespace Android.Views
{
    public partial class View
    {
        /// <summary>Runs the animation, which ends at once.</summary>
        public void StartAnimation(Animations.Animation animation)
        {
        }
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }
}
