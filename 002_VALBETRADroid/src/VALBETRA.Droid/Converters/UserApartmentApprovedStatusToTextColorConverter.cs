/*
 * Gives white text for APPROVED apartments and the main text color for every other status. Each
 * call parses the color from the resource's string form.
 */
using Android.App;
using Android.Graphics;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters;

public class UserApartmentApprovedStatusToTextColorConverter : MvxValueConverter<ApartmentStatus, Color>
{
    protected override Color Convert(ApartmentStatus value, Type targetType, object parameter, CultureInfo culture)
    {
        return value == ApartmentStatus.APPROVED ? Color.ParseColor(Application.Context.Resources.GetString(Resource.Color.white_color)) : Color.ParseColor(Application.Context.Resources.GetString(Resource.Color.main_text_color));
    }
}
