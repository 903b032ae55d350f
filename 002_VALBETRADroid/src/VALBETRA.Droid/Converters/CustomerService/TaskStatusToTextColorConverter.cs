/*
 * Maps a customer task status to a text color by picking a color resource id for each status and
 * then resolving that id through the GetColorFromResources extension.
 */
using Android.Graphics;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Droid.Extensions;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.CustomerService
{
    public class TaskStatusToTextColorConverter : MvxValueConverter<CustomerTaskStatus, Color>
    {
        protected override Color Convert(CustomerTaskStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // Zero stays in place for any status without a case and is then passed to the color
            // lookup as it is.
            int colorId = 0;

            switch (value)
            {
                case CustomerTaskStatus.NEW:
                    colorId = Resource.Color.color_stroke_gray;
                    break;

                case CustomerTaskStatus.IN_PROGRESS:
                    colorId = Resource.Color.color_silver;
                    break;

                case CustomerTaskStatus.DONE:
                    colorId = Resource.Color.color_woodsmoke;
                    break;

                case CustomerTaskStatus.CANCELED:
                    colorId = Resource.Color.color_tuscany;
                    break;

            }
            // The color is resolved once after the switch, so each case only has to set the
            // resource id.
            return colorId.GetColorFromResources();
        }
    }
}
