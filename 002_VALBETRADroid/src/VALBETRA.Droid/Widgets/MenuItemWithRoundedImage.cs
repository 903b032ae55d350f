/*
 * A menu entry with a rounded image and a caption, inflated from its own layout. Text and ImageUrl
 * store the assigned value and forward it to the caption or to the image's ImageUrl. The getters
 * return the stored value rather than reading the views.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.Widgets.MenuItemWithRoundedImage")]
    public class MenuItemWithRoundedImage : ConstraintLayout
    {
        #region Constructors
        /// <summary>
        /// Runtime wrapping constructor; it skips Init, so _text and _image remain null when the
        /// view is created through this path.
        /// </summary>
        public MenuItemWithRoundedImage(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public MenuItemWithRoundedImage(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init(context);
        }
        #endregion

        #region Fields
        protected int LayoutId => Resource.Layout.widget_menu_item_with_rounded_image;

        private TextView _text;
        private CustomImageView _image;
        private string _nameText;
        private string _imageUrl;
        #endregion

        #region Methods
        private void Init(Context context)
        {
            View layout = Inflate(context, LayoutId, this);
            _text = layout.FindViewById<TextView>(Resource.Id.text);
            _image = layout.FindViewById<CustomImageView>(Resource.Id.image);
        }
        #endregion

        #region Properties
        public string Text
        {
            get => _nameText;

            set
            {
                _nameText = value;

                _text.Text = value;
            }
        }

        /// <summary>
        /// The URL string goes to CustomImageView.ImageUrl as given; only the stored copy is
        /// returned by the getter.
        /// </summary>
        public string ImageUrl
        {
            get => _imageUrl;

            set
            {
                _imageUrl = value;

                _image.ImageUrl = value;
            }
        }
        #endregion
    }
}
