/*
 * Text field with a clear button, inflated from a layout into this ConstraintLayout. Tapping the
 * button empties the text. The click handler is resubscribed on attach and removed on detach.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;

namespace VALBETRA.Droid.Widgets
{
    [Register("valbetra.droid.Widgets.EditTextWithClearView")]
    public class EditTextWithClearView : ConstraintLayout
    {
        public EditText Value;
        public AppCompatImageView ClearTextView;

        private View _bottomLine;
        private bool _withBottomLine;
        private bool _canEdit;

        private int LayoutId => Resource.Layout.layout_edittext_with_clear;
        
        public EditTextWithClearView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            // Inflating with this view as root attaches the layout's children here, so the
            // FindViewById calls find them.
            var view = Inflate(context, LayoutId, this);
            Value = view.FindViewById<EditText>(Resource.Id.Value);
            ClearTextView = view.FindViewById<AppCompatImageView>(Resource.Id.ClearTextView);
            _bottomLine = view.FindViewById<View>(Resource.Id.BottomLine);
            ClearTextView.Click += ClearEditText;
        }

        private void ClearEditText(object sender, EventArgs e)
        {
            // Setting Text raises the field's text-change events, so listeners see the empty
            // value.
            Value.Text = string.Empty;
        }

        public bool WithBottomLine
        {
            get => _withBottomLine;
            set
            {
                _withBottomLine = value;
                // Uses Gone rather than Invisible, so a hidden line takes no space.
                _bottomLine.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool CanEdit
        {
            get => _canEdit;
            set => _canEdit = value;
        }
        
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Removing first keeps a single subscription, since Init already subscribed before the
            // first attach.
            ClearTextView.Click -= ClearEditText;
            ClearTextView.Click += ClearEditText;
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            // Unsubscribed on detach; the next attach adds it back.
            ClearTextView.Click -= ClearEditText;
        }
    }
}
