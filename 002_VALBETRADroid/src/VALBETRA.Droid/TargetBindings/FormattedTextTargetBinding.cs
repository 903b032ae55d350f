/*
 * One-way binding, registered under the name FormattedText, that passes a TextDTO value to the
 * SetFormattedLabel extension on the target TextView.
 */
using Android.Widget;
using VALBETRA.Core.Common.DTO;
using VALBETRA.Droid.Extensions;

namespace VALBETRA.Droid.TargetBindings
{
    public class FormattedTextTargetBinding : BaseTargetBinding<TextView, TextDTO>
    {
        public FormattedTextTargetBinding(object target) : base(target)
        {
        }

        public static string PropertyName => "FormattedText";

        public override void SetValue(object value)
        {
            (Target as TextView).SetFormattedLabel((TextDTO)value);
        }
    }
}
