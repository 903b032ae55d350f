/*
 * A vertical menu entry made of an image and a caption inflated from a layout. Text and ImageUrl
 * each keep the assigned value and push it to the caption or to CustomImageView.ImageUrl. Their
 * getters return the stored value, not what the views currently show.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.Widgets.MenuItemWithImageVertical")]
    public class MenuItemWithImageVertical : ConstraintLayout
    {
        #region Constructors
        /// <summary>
        /// Runtime constructor that wraps an existing Java instance; it does not call Init, so both
        /// cached child views stay null for objects created this way.
        /// </summary>
        public MenuItemWithImageVertical(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public MenuItemWithImageVertical(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init(context);
        }
        #endregion

        #region Fields
        protected int LayoutId => Resource.Layout.widget_menu_item_with_image_vertical;

        private TextView _textView;
        private CustomImageView _imageView;
        private string _nameText;
        private string _imageUrl;
        #endregion

        #region Methods
        private void Init(Context context)
        {
            View layout = Inflate(context, LayoutId, this);
            _textView = layout.FindViewById<TextView>(Resource.Id.text);
            _imageView = layout.FindViewById<CustomImageView>(Resource.Id.image);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The caption is set directly from the value, so a null value reaches the TextView
        /// unchanged.
        /// </summary>
        public string Text
        {
            get => _nameText;

            set
            {
                _nameText = value;

                _textView.Text = value;
            }
        }

        public string ImageUrl
        {
            get => _imageUrl;

            set
            {
                _imageUrl = value;

                _imageView.ImageUrl = value;
            }
        }
        #endregion
    }
}
