/*
 * Uses the file chooser row for category entries flagged IsDocument and the file manager row for
 * all others. The returned view type is also the layout id to inflate.
 */
using VALBETRA.Core.Units.Associations.Models.POCO;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace VALBETRA.Droid.TemplateSelectors
{
    public class DocumentCategoryTemplateSelector : MvxTemplateSelector<DocumentCategoryPOCO>
    {
        public override int GetItemLayoutId(int fromViewType) => fromViewType;

        protected override int SelectItemViewType(DocumentCategoryPOCO documentCategory)
        {
            if (documentCategory.IsDocument)
                return Resource.Layout.file_chooser_item;

            return Resource.Layout.file_manager_item;
        }
    }
}
