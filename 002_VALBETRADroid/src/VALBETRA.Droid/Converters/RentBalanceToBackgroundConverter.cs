/*
 * Picks a background drawable from the sign of the rent balance, fetched through ContextCompat
 * with the application context.
 */
using Android.App;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Math = System.Math;

namespace VALBETRA.Droid.Converters;

[Preserve(AllMembers = true)]
public class RentBalanceToBackgroundConverter : MvxValueConverter<double, Android.Graphics.Drawables.Drawable>
{
    protected override Android.Graphics.Drawables.Drawable Convert(double value, Type targetType, object parameter, CultureInfo culture)
    {
        // Zero counts as non-negative, so 0.0 gets green while -0.01 gets red. NaN fails the
        // comparison and also gets red.
        if (value >= 0)
            return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.rent_status_payment_background_green);
        else
            return ContextCompat.GetDrawable(Application.Context, Resource.Drawable.rent_status_payment_background_red);
    }
}
