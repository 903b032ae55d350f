/*
 * Turns an association menu type into an icon reference string made of the "res:" prefix and a
 * drawable name, for an image binding.
 */
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models;
using MvvmCross;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace VALBETRA.Droid.Converters.AssociationsCardsConverters
{
	public class AssociationMenuIconConverter : MvxValueConverter<AssociationInfoType, string>
	{
		protected override string Convert(AssociationInfoType value, Type targetType, object parameter, CultureInfo culture)
		{
			// Each listed type maps to its own icon, though the drawable names do not always
			// repeat the enum name: UtilitiesOnline uses the bills icon and Neighborhood the
			// neighbours icon.
			switch (value)
			{
				case AssociationInfoType.Documents:
					return "res:association_menu_documents_icon";

				case AssociationInfoType.GoverningBody:
					return "res:association_menu_governing_icon";

				case AssociationInfoType.Neighborhood:
					return "res:association_menu_neighbours_icon";

				case AssociationInfoType.Tariff:
					return "res:association_menu_tariff_icon";

				case AssociationInfoType.UtilitiesOnline:
					return "res:association_menu_bills_icon";

				case AssociationInfoType.Finances:
					return "res:association_menu_finances_icon";

				case AssociationInfoType.InfoDesk:
					return "res:association_menu_info_desk_icon";

				case AssociationInfoType.Tenants:
					return "res:association_menu_tenants_icon";

				case AssociationInfoType.Counters:
					return "res:association_menu_counters_icon";

				case AssociationInfoType.CustomerService:
					return "res:association_menu_customer_service_icon";

				case AssociationInfoType.Meetings:
					return "res:association_menu_meeting_icon";

				// Unlisted types yield an empty string rather than a "res:" reference, so no
				// drawable name is passed on.
				default:
					return string.Empty;
			}
		}
	}
}
