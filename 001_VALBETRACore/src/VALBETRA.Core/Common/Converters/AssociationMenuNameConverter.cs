/*
 * Produces the localized caption for each section of an association's information menu, so a list
 * of section types can be bound straight to text. Keys come from the shared localizable string
 * constants and are resolved on each conversion, so the caption follows the translator's current
 * language when the binding refreshes.
 */
using System;
using System.Globalization;
using VALBETRA.Core.Common.Constants;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums;
using MvvmCross.Converters;

namespace VALBETRA.Core.Common.Converters
{
    /// <summary>
    /// Association menu name converter.
    /// </summary>
    public class AssociationMenuNameConverter : MvxValueConverter<AssociationInfoType, string>
    {
        #region -- Overrides --

        /// <inheritdoc />
        protected override string Convert(AssociationInfoType value,
                                          Type targetType,
                                          object parameter,
                                          CultureInfo culture)
        {
            // Several sections reuse keys named for other screens: Tariff takes the short tariff
            // string, Tenants the short apartment title, and Counters, CustomerService and
            // Meetings the list or page titles of those sections, so editing those keys changes
            // this menu as well.
            switch (value)
            {
                case AssociationInfoType.Documents:
                    return Translator.GetText(LocalizableStrings.DocumentsString);
                case AssociationInfoType.GoverningBody:
                    return Translator.GetText(LocalizableStrings.GoverningBodyString);
                case AssociationInfoType.Neighborhood:
                    return Translator.GetText(LocalizableStrings.NeighborhoodString);
                case AssociationInfoType.Tariff:
                    return Translator.GetText(LocalizableStrings.TariffShortString);
                case AssociationInfoType.UtilitiesOnline:
                    return Translator.GetText(LocalizableStrings.UtilitiesOnlineString);
                case AssociationInfoType.Finances:
                    return Translator.GetText(LocalizableStrings.FinancesString);
                case AssociationInfoType.InfoDesk:
                    return Translator.GetText(LocalizableStrings.InfoDeskString);
                case AssociationInfoType.Tenants:
                    return Translator.GetText(LocalizableStrings.ApartmentShortTitle);
                case AssociationInfoType.Counters:
                    return Translator.GetText(LocalizableStrings.Counters_ListTitle);
                case AssociationInfoType.CustomerService:
                    return Translator.GetText(LocalizableStrings.CustomerService_ListTitle);
                case AssociationInfoType.Meetings:
                    return Translator.GetText(LocalizableStrings.Meetings_Title);
                // Section types not listed get an empty caption.
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
