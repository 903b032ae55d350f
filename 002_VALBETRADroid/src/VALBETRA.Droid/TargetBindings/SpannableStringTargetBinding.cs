/*
 * Puts a SpannableString into a TextView with the Spannable buffer type, so the view keeps the
 * text as spannable. A target that is not a TextView is skipped by the null-conditional call.
 */
using Android.Text;
using Android.Widget;

namespace VALBETRA.Droid.TargetBindings
{
    public class SpannableStringTargetBinding : BaseTargetBinding<TextView, SpannableString>
    {
        public SpannableStringTargetBinding(object target) : base(target)
        {
        }

        public static string PropertyName => "SpannableString";

        public override void SetValue(object value)
        {
            (Target as TextView)?.SetText((Java.Lang.ICharSequence)(SpannableString)value, TextView.BufferType.Spannable);
        }
    }
}
