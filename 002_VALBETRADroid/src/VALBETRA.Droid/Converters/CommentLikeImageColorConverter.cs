/*
 * Maps the liked state of an item to one of two like-icon names, returned as res:-prefixed strings
 * for an image binding.
 */
using Android.Runtime;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// converts boolean value into image resource
    /// </summary>
    public class CommentLikeImageColorConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // False selects the plain icon and true selects the selected icon.
            if (value != true)
            {
                return "res:publication_like_icon";
            }
            else
            {
                return "res:publication_like_selected_icon";
            }
        }
    }
}
