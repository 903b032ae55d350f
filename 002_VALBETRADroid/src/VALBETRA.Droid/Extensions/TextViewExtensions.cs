/*
 * Measures a TextView with unspecified constraints (spec 0) and returns its natural width, or 0
 * when the view is Gone.
 */
using Android.Widget;

namespace VALBETRA.Droid.Extensions
{
    public static class TextViewExtensions
    {
        public static int GetTextWidth(this TextView textView)
        {
            textView.Measure(0, 0);
            return textView.Visibility != Android.Views.ViewStates.Gone ? textView.MeasuredWidth : 0;
        }
    }
}
