using Android.OS;
using Android.Runtime;
using Android.Views;
using VALBETRA.Core.Common.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales empty view state and outputs corresponding visibility for emty view
    /// </summary>
    [Preserve(AllMembers = true)]
    public class EmptyViewStateToVisibilityConverter : MvxValueConverter<EmptyViewState, ViewStates>
    {
        /// <summary>
        /// Visible only when the state is None. Every other EmptyViewState value, including ones
        /// without a named constant, collapses the bound view.
        /// </summary>
        protected override ViewStates Convert(EmptyViewState value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == EmptyViewState.None)
                return ViewStates.Visible;
            return ViewStates.Gone;
        }
    }

}
