// Replacement of MvvmCross, written for this project: picks each row's layout. A selector
// gives an item its view type, and a view type its layout; the default one gives every row the list's
// MvxItemTemplate.
namespace MvvmCross.DroidX.RecyclerView.ItemTemplates
{
    public interface IMvxTemplateSelector
    {
        int ItemTemplateId { get; set; }

        int GetItemViewType(object forItemObject);

        int GetItemLayoutId(int fromViewType);
    }

    public abstract class MvxTemplateSelector<TItem> : IMvxTemplateSelector where TItem : class
    {
        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject) => SelectItemViewType(forItemObject as TItem);

        public abstract int GetItemLayoutId(int fromViewType);

        protected abstract int SelectItemViewType(TItem forItemObject);
    }

    public class MvxDefaultTemplateSelector : IMvxTemplateSelector
    {
        public MvxDefaultTemplateSelector(int itemTemplateId)
        {
            ItemTemplateId = itemTemplateId;
        }

        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject) => 0;

        public int GetItemLayoutId(int fromViewType) => ItemTemplateId;
    }
}
