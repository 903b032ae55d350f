using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using Google.Android.Material.TextField;

namespace VALBETRA.Droid.CustomControls.Authorization
{
    /// <summary>
    /// An underlined text field of a form: a text input layout (its hint, and the error it shows) around the edit text
    /// that holds the value. The layout's android:hint becomes the field's hint.
    /// </summary>
    public class UnderlinedEditTextErrorConstraintLayout : ConstraintLayout
    {
        private const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        public UnderlinedEditTextErrorConstraintLayout(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public UnderlinedEditTextErrorConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            TextInputLayout = new TextInputLayout(context)
            {
                LayoutParameters = new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
            DataEditText = new TextInputEditText(context)
            {
                LayoutParameters = new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Hint = attrs?.GetAttributeValue(AndroidNamespace, "hint")
            };
            TextInputLayout.AddView(DataEditText);
            AddView(TextInputLayout);
        }

        public TextInputLayout TextInputLayout { get; }

        public TextInputEditText DataEditText { get; }
    }
}
