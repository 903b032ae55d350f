using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales image and property to image link for publications
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PublicationsAllGroupsImageConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true parameter selects the fixed all-groups image. A null, false or
            // non-bool parameter falls through to the bound value.
            if ((parameter as bool?) == true)
                return "res:publications_all_groups_image";

            return value.GetImagesUri();
        }
    }
}
