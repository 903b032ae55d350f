/*
 * Shows a view only when the bound collection of allowed publication types contains the type
 * passed as the converter parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Android.Views;

using VALBETRA.Core.Units.Publications.Enums;

using Extend;

using MvvmCross.Converters;

namespace VALBETRA.Droid.Converters.Publications
{
    public class AllowedPublicationTypeConverter : MvxValueConverter<IEnumerable<PublicationsType>, ViewStates>
    {
        protected override ViewStates Convert(IEnumerable<PublicationsType> value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null collection hides the view before the parameter is ever read.
            if (value == null)
            {
                return ViewStates.Gone;
            }

            // The parameter goes through the ToInt32 extension and is cast to PublicationsType.
            // For example, parameter 2 shows the view only if the collection holds the type whose
            // value is 2.
            PublicationsType publicationsType = (PublicationsType)parameter.ToInt32();
            bool isContainsTargetPublicationsType = value.Contains(publicationsType);

            return isContainsTargetPublicationsType ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
