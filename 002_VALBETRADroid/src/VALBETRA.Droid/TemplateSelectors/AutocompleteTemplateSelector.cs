using VALBETRA.Core.Common.Autocomplete.Models;
using VALBETRA.Core.Common.Enums;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace VALBETRA.Droid.TemplateSelectors
{
    public class AutocompleteTemplateSelector : MvxTemplateSelector<AutocompletePOCO>
    {
        public override int GetItemLayoutId(int fromViewType) => fromViewType;

        protected override int SelectItemViewType(AutocompletePOCO autocomplete)
        {
            switch (autocomplete.AutocompleteType)
            {
                case AutocompleteType.CommentTag:
                    return Resource.Layout.item_autocomplete_mention_tag;
                case AutocompleteType.Rental:
                    return Resource.Layout.item_autocomplete_link;
                case AutocompleteType.Service:
                    return Resource.Layout.item_autocomplete_service;
                case AutocompleteType.Apartment:
                case AutocompleteType.Building:
                    return Resource.Layout.item_autocomplete_address;
                default:
                    return Resource.Layout.item_autocomplete_default;
            }
        }
    }
}
