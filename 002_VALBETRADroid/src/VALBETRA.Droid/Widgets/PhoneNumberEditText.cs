/*
 * Makes an EditText capped at 20 characters that watches its own text and rewrites it as an
 * international phone number. The rewrite happens only when PhoneNumbers parsing with default
 * region "UA" finds a valid number. Text not starting with '+' or '0' is prefixed before parsing.
 * Invalid or unchanged results leave the text as typed, and any exception inside the handler is
 * swallowed.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Java.Lang;

namespace VALBETRA.Droid.Widgets
{
    [Android.Runtime.Register("valbetra.droid.widgets.PhoneNumberEditText")]
    public class PhoneNumberEditText : EditText, ITextWatcher
    {
        protected PhoneNumberEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public PhoneNumberEditText(Context context) : base(context)
        {
            Init();
        }

        public PhoneNumberEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public PhoneNumberEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
            Init();
        }

        public PhoneNumberEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        private void Init()
        {
            SetFilters(new IInputFilter[] { new InputFilterLengthFilter(20) });
            // Registers itself, so OnTextChanged runs both for typing and for its own Text
            // assignment below.
            AddTextChangedListener(this);
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            try
            {
                var textValue = s?.ToString();
                if (string.IsNullOrEmpty(textValue))
                {
                    return;
                }

                // Text starting with '8' becomes "+3" plus the text, and any other non-'0' start
                // becomes "+" plus the text. For example, "380..." becomes "+380...". Text
                // starting with '+' or '0' is parsed as typed, using the default region.
                if ((!string.IsNullOrEmpty(textValue) && textValue[0] != '+') && textValue[0] != '0')
                {
                    if (textValue[0] == '8')
                    {
                        textValue = "+3" + textValue;
                    }
                    else
                    {
                        textValue = "+" + textValue;
                    }
                }

                var phoneNumberUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();
                var phoneNumber = phoneNumberUtil.Parse(textValue, "UA");
                var isValid = phoneNumberUtil.IsValidNumber(phoneNumber);

                if (!isValid)
                {
                    return;
                }

                var formatted = phoneNumberUtil.Format(phoneNumber, PhoneNumbers.PhoneNumberFormat.INTERNATIONAL);

                if (formatted.Contains("NA"))
                {
                    return;
                }

                // Stops the recursion: assigning Text re-enters OnTextChanged, which formats to
                // the same string and returns here.
                if (Text == formatted)
                {
                    return;
                }

                Text = formatted;
                // Puts the caret after the last character, since replacing Text moves it.
                SetSelection(Text.Length);
            }
            catch (System.Exception)
            {

            }
        }
    }

}
