/*
 * Picks the RecyclerView row layout for autocomplete suggestions. Apartment and building
 * suggestions use the address layout, and every other type uses the default layout.
 */
using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Enums;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace VALBETRA.Droid.TemplateSelectors
{
    public class AutocompleteTemplateSelector : MvxTemplateSelector<AutocompletePOCO>
    {
        /// <summary>
        /// The view type is itself a layout resource id, so it passes through unchanged as the
        /// layout to inflate.
        /// </summary>
        public override int GetItemLayoutId(int fromViewType) => fromViewType;

        protected override int SelectItemViewType(AutocompletePOCO autocomplete)
        {
            switch (autocomplete.AutocompleteType)
            {
                case AutocompleteType.TaskApartment:
                case AutocompleteType.TaskBuilding:
                    return Resource.Layout.item_autocomplete_address;
                default:
                    return Resource.Layout.item_autocomplete_default;
            }
        }
    }
}
