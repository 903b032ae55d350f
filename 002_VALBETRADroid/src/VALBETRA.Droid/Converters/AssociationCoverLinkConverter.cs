/*
 * Chooses the cover image for an association card. The bound value is a link string, and the
 * binding parameter decides whether that link is used as is or replaced by a fixed res:-prefixed
 * placeholder or demo image name.
 */
using Android.Runtime;
using JavaObject = Android.Runtime.JavaObject;
using AndroidX.Core.Content;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.ProfileInformation.Enums;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters
{
    /// <summary>
    /// represents a converter that scales association type and outputs corresponding link
    /// </summary>
    public class AssociationCoverLinkConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed AssociationCoverType. A null or differently typed
            // parameter throws on this cast before the value is looked at.
            var type = (AssociationCoverType)parameter;
            switch (type)
            {
                // Only this case passes the bound link through; every other case ignores the
                // value.
                case AssociationCoverType.CoverLink:
                    return value;
                case AssociationCoverType.Demo:
                    return "res:association_demo_image";
                case AssociationCoverType.HousingCoopPlaceholder:
                    return "res:association_housing_coop_card_placeholder";
                case AssociationCoverType.PrivateSectorPlaceholder:
                    return "res:association_private_sector_card_placeholder";
                case AssociationCoverType.GarageCoopPlaceholder:
                    return "res:association_garage_card_placeholder";
                default:
                    return string.Empty;
            }
        }
    }
}
