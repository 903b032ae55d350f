/*
 * Shows a like icon with a count beside or below it, and lets callers place the count left of,
 * right of or under the icon. The constructor inflates a layout into this view and caches the
 * icon, the count text and an inner root found by id. SetLikesCountPosition rewrites the
 * ConstraintLayout anchors of the icon and the count, then recomputes the inner root's horizontal
 * padding. LikesCount recomputes that padding whenever the count changes, so the padding always
 * reflects both the stored position and the current count.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using VALBETRA.Droid.Helpers;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.Widgets.LikeMessageView")]
    public class LikeMessageView : ConstraintLayout
    {
        #region Fields
        private CustomImageView _likeImageView;
        private TextView _likesCountView;
        private ConstraintLayout _rootView;

        /// <summary>
        /// Last position given to SetLikesCountPosition; SetPaddings reads it, so a later count
        /// change pads for this position.
        /// </summary>
        private LikesCountPosition _likesCountPosition;

        private int _likesCount;
        private bool _isLiked;
        #endregion

        #region Properties
        protected int LayoutId => Resource.Layout.widget_message_like;
        #endregion

        #region Constructors
        /// <summary>
        /// Only the (Context, IAttributeSet) constructor is declared, the one layout inflation
        /// uses; Init runs here so every cached child is set before any property is touched.
        /// </summary>
        public LikeMessageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init(context);
        }
        #endregion

        #region Methods
        private void Init(Context context)
        {
            // Inflate with this as root attaches the layout's children to this widget and returns
            // that root, so the cast yields this view and the lookups search its new children.
            var layout = Inflate(context, LayoutId, this) as ConstraintLayout;

            _likeImageView = layout.FindViewById<CustomImageView>(Resource.Id.like_button);
            _likesCountView = layout.FindViewById<TextView>(Resource.Id.likes_count_text_view);

            // SetPaddings pads this inner layout, not the widget itself.
            _rootView = layout.FindViewById<ConstraintLayout>(Resource.Id.likes_root_view);
        }

        /// <summary>
        /// Stores the position, re-anchors both children, then calls SetPaddings and RequestLayout
        /// so the constraints and padding change together. A value matching no case keeps the old
        /// anchors but is still stored and re-padded.
        /// </summary>
        public void SetLikesCountPosition(LikesCountPosition position)
        {
            _likesCountPosition = position;

            switch (position)
            {
                case LikesCountPosition.Left:
                    // If a child's params are not ConstraintLayout params, the pattern match fails
                    // and that child keeps its old anchors.
                    if (_likeImageView.LayoutParameters is ConstraintLayout.LayoutParams likeImageViewLayout)
                    {
                        // Left: the count is pinned to the parent's left edge and the icon sits to
                        // its right with DpToPx(4) between them; top and bottom anchors center
                        // both vertically.
                        likeImageViewLayout.TopToTop = (int)ConstraintLayout.LayoutParams.ParentId;
                        likeImageViewLayout.RightToRight = (int)ConstraintLayout.LayoutParams.ParentId;
                        likeImageViewLayout.BottomToBottom = (int)ConstraintLayout.LayoutParams.ParentId;
                        likeImageViewLayout.LeftToRight = _likesCountView.Id;

                        likeImageViewLayout.LeftMargin = PixelsConverter.DpToPx(4);

                        // Unset clears anchors that the Right and Bottom cases set, which would
                        // otherwise stay in the params and compete with the new ones.
                        likeImageViewLayout.LeftToLeft = (int)ConstraintLayout.LayoutParams.Unset;
                        likeImageViewLayout.BottomToTop = (int)ConstraintLayout.LayoutParams.Unset;

                        _likeImageView.LayoutParameters = likeImageViewLayout;
                    }

                    if (_likesCountView.LayoutParameters is ConstraintLayout.LayoutParams likesCountLayout)
                    {
                        likesCountLayout.TopToTop = (int)ConstraintLayout.LayoutParams.ParentId;
                        likesCountLayout.LeftToLeft = (int)ConstraintLayout.LayoutParams.ParentId;
                        likesCountLayout.BottomToBottom = (int)ConstraintLayout.LayoutParams.ParentId;

                        likesCountLayout.TopToBottom = (int)ConstraintLayout.LayoutParams.Unset;
                        likesCountLayout.RightToRight = (int)ConstraintLayout.LayoutParams.Unset;

                        _likesCountView.LayoutParameters = likesCountLayout;
                    }
                    break;

                case LikesCountPosition.Right:
                    if (_likeImageView.LayoutParameters is ConstraintLayout.LayoutParams likeImageViewLayout2)
                    {
                        // Right: the icon is pinned to the parent's left edge and the count
                        // follows to its right with a DpToPx(4) left margin.
                        likeImageViewLayout2.TopToTop = (int)ConstraintLayout.LayoutParams.ParentId;
                        likeImageViewLayout2.LeftToLeft = (int)ConstraintLayout.LayoutParams.ParentId;
                        likeImageViewLayout2.BottomToBottom = (int)ConstraintLayout.LayoutParams.ParentId;

                        likeImageViewLayout2.RightToRight = (int)ConstraintLayout.LayoutParams.Unset;
                        likeImageViewLayout2.BottomToTop = (int)ConstraintLayout.LayoutParams.Unset;

                        _likeImageView.LayoutParameters = likeImageViewLayout2;
                    }

                    if (_likesCountView.LayoutParameters is ConstraintLayout.LayoutParams likesCountLayout2)
                    {
                        likesCountLayout2.TopToTop = (int)ConstraintLayout.LayoutParams.ParentId;
                        likesCountLayout2.RightToRight = (int)ConstraintLayout.LayoutParams.ParentId;
                        likesCountLayout2.BottomToBottom = (int)ConstraintLayout.LayoutParams.ParentId;
                        likesCountLayout2.LeftToRight = _likeImageView.Id;

                        likesCountLayout2.TopToBottom = (int)ConstraintLayout.LayoutParams.Unset;
                        likesCountLayout2.LeftToLeft = (int)ConstraintLayout.LayoutParams.Unset;

                        likesCountLayout2.LeftMargin = PixelsConverter.DpToPx(4);

                        _likesCountView.LayoutParameters = likesCountLayout2;
                    }
                    break;

                case LikesCountPosition.Bottom:
                    if (_likeImageView.LayoutParameters is ConstraintLayout.LayoutParams likeImageViewLayout3)
                    {
                        // Bottom: the icon is centered horizontally and its bottom is tied to the
                        // count, while the count's top is tied to the icon with a DpToPx(2)
                        // margin, stacking the two between the parent's top and bottom.
                        likeImageViewLayout3.TopToTop = (int)ConstraintLayout.LayoutParams.ParentId;
                        likeImageViewLayout3.LeftToLeft = (int)ConstraintLayout.LayoutParams.ParentId;
                        likeImageViewLayout3.RightToRight = (int)ConstraintLayout.LayoutParams.ParentId;
                        likeImageViewLayout3.BottomToTop = _likesCountView.Id;

                        likeImageViewLayout3.BottomToBottom = (int)ConstraintLayout.LayoutParams.Unset;
                        likeImageViewLayout3.LeftToRight = (int)ConstraintLayout.LayoutParams.Unset;

                        _likeImageView.LayoutParameters = likeImageViewLayout3;
                    }

                    if (_likesCountView.LayoutParameters is ConstraintLayout.LayoutParams likesCountLayout3)
                    {
                        likesCountLayout3.TopToBottom = _likeImageView.Id;
                        likesCountLayout3.RightToRight = (int)ConstraintLayout.LayoutParams.ParentId;
                        likesCountLayout3.LeftToLeft = (int)ConstraintLayout.LayoutParams.ParentId;
                        likesCountLayout3.BottomToBottom = (int)ConstraintLayout.LayoutParams.ParentId;

                        likesCountLayout3.TopToTop = (int)ConstraintLayout.LayoutParams.Unset;
                        likesCountLayout3.LeftToRight = (int)ConstraintLayout.LayoutParams.Unset;

                        likesCountLayout3.TopMargin = PixelsConverter.DpToPx(2);

                        _likesCountView.LayoutParameters = likesCountLayout3;
                    }
                    break;
            }

            SetPaddings();

            RequestLayout();
        }

        /// <summary>
        /// Adds DpToPx(7.5) padding on the inner root. With a visible count only the icon's outer
        /// side is padded; for example, count 5 at Left gives right padding only, and at Right
        /// gives left padding only. With a count of zero or less the count is hidden, so both sides
        /// are padded whatever the position.
        /// </summary>
        private void SetPaddings()
        {
            if (LikesCount > 0)
            {
                switch (_likesCountPosition)
                {
                    case LikesCountPosition.Left:
                        _rootView.SetPadding(0, 0, PixelsConverter.DpToPx(7.5), 0);
                        break;

                    case LikesCountPosition.Right:
                        _rootView.SetPadding(PixelsConverter.DpToPx(7.5), 0, 0, 0);
                        break;

                    case LikesCountPosition.Bottom:
                        _rootView.SetPadding(PixelsConverter.DpToPx(7.5), 0, PixelsConverter.DpToPx(7.5), 0);
                        break;
                }
            }
            else
            {
                _rootView.SetPadding(PixelsConverter.DpToPx(7.5), 0, PixelsConverter.DpToPx(7.5), 0);
            }
        }

        public int LikesCount
        {
            get => _likesCount;
            set
            {
                _likesCount = value;
                // Gone frees the text's space for zero or negative counts; the text is still
                // updated while hidden, and SetPaddings then reads the new value through this
                // property.
                _likesCountView.Visibility = value > 0 ? ViewStates.Visible : ViewStates.Gone;
                _likesCountView.Text = value.ToString();
                SetPaddings();
            }
        }

        public bool IsLiked
        {
            get => _isLiked;
            // Only the icon source string changes here; the count is independent and is set
            // through LikesCount.
            set { _isLiked = value; _likeImageView.ImageUrl = value ? "res:messenger_like_active" : "res:messenger_like_unactive"; }
        }
        #endregion
    }
}
