/*
 * Maps a three-state selection to the res: path of its checkbox image: inactive, active, or the
 * partial mark.
 */
using VALBETRA.Core.Common.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Color = Android.Graphics.Color;

namespace VALBETRA.Droid.Converters;

[Android.Runtime.Preserve(AllMembers = true)]
public class SelectionToImageConverter : MvxValueConverter<SelectType, string>
{
    protected override string Convert(SelectType value, Type targetType, object parameter, CultureInfo culture)
    {
        // A SelectType value outside the three listed cases yields an empty path instead of
        // throwing.
        return value switch
        {
            SelectType.Unselected => "res:shared_rect_checkbox_inactive",
            SelectType.Selected => "res:shared_rect_checkbox_active",
            SelectType.PartiallySelected => "res:shared_rect_partially_active",
            _ => string.Empty
        };
    }
}
