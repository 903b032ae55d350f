/*
 * Shows address search results with one of two rows. Entries that carry an Association get the
 * association layout, and entries whose Association is null get the personal address layout.
 */
using VALBETRA.Core.Units.SearchAddress.Models.POCO;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace VALBETRA.Droid.TemplateSelectors
{
    public class SearchAddressTemplateSelector : MvxTemplateSelector<SelectAddressPOCO>
    {
        public override int GetItemLayoutId(int fromViewType) => fromViewType;

        protected override int SelectItemViewType(SelectAddressPOCO searchAddress)
        {
            if (searchAddress.Association != null)
                return Resource.Layout.search_address_association_item;
            
            return Resource.Layout.search_address_my_address_item;
        }
    }
}
