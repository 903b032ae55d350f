/*
 * Shows a view only when the bound value is a list with at least one item, and hides it otherwise.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Binding.Extensions;
using MvvmCross.Converters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// converts empty list to visibility
    /// </summary>
    [Preserve(AllMembers = true)]
    public class EmptyListToVisibilityConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or one that is not an IList such as a plain IEnumerable, fails this
            // test and returns Gone. A list with zero items also reaches Gone below.
            if (!(value is IList list)) return ViewStates.Gone;

            if (list != null && list.Count() > 0) return ViewStates.Visible;

            return ViewStates.Gone;
        }
    }
}
