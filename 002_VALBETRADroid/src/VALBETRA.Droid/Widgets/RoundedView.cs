/*
 * Clips every child to a rounded rectangle: the four radii become one path, rebuilt when a radius
 * or the size changes, and each draw of the children is clipped to it.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Droid.Helpers;

namespace VALBETRA.Droid.Widgets
{
    /// <summary>
    /// A container whose content is cut to a rectangle with rounded corners, each corner with its own radius
    /// (the images of messages and comments).
    /// </summary>
    public class RoundedView : ConstraintLayout
    {
        /// <summary>
        /// Applies only through the attribute constructor, converted from dp to pixels there.
        /// </summary>
        private const int DefaultCornerRadiusDp = 12;

        private readonly Path _clipPath = new Path();
        private float _topLeftRadius;
        private float _topRightRadius;
        private float _bottomRightRadius;
        private float _bottomLeftRadius;

        /// <summary>
        /// Radii stay 0 here, so until a setter runs the clip is a plain rectangle.
        /// </summary>
        public RoundedView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public RoundedView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _topLeftRadius = _topRightRadius = _bottomRightRadius = _bottomLeftRadius = PixelsConverter.DpToPx(DefaultCornerRadiusDp);
        }

        /// <summary>
        /// Setters take pixels, unlike the dp default, and rebuild the path at once.
        /// </summary>
        public void SetTopLeftCornerRadius(int radius)
        {
            _topLeftRadius = radius;
            UpdateClipPath();
        }

        public void SetTopRightCornerRadius(int radius)
        {
            _topRightRadius = radius;
            UpdateClipPath();
        }

        public void SetBottomRightCornerRadius(int radius)
        {
            _bottomRightRadius = radius;
            UpdateClipPath();
        }

        public void SetBottomLeftCornerRadius(int radius)
        {
            _bottomLeftRadius = radius;
            UpdateClipPath();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // The path uses Width and Height, so each new size rebuilds it.
            UpdateClipPath();
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            // Saving and restoring keeps the clip to the children, so what the view draws after is
            // not cut.
            var saveCount = canvas.Save();
            canvas.ClipPath(_clipPath);
            base.DispatchDraw(canvas);
            canvas.RestoreToCount(saveCount);
        }

        private void UpdateClipPath()
        {
            _clipPath.Reset();
            // Two values per corner (x and y radius), clockwise from top left; equal pairs make
            // round corners.
            _clipPath.AddRoundRect(new RectF(0, 0, Width, Height), new[]
            {
                _topLeftRadius, _topLeftRadius,
                _topRightRadius, _topRightRadius,
                _bottomRightRadius, _bottomRightRadius,
                _bottomLeftRadius, _bottomLeftRadius
            }, Path.Direction.Cw);
            Invalidate();
        }
    }
}
