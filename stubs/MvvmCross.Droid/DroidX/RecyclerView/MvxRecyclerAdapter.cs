// Replacement of MvvmCross, written for this project: the adapter of a bound list. Its
// items come from ItemsSource, followed through INotifyCollectionChanged; each row is a MvxRecyclerViewHolder
// inflated (with its bindings) from the layout the template selector picks, its data context the row's item;
// ItemClick and ItemLongClick run with the tapped item.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Runtime;
using Android.Views;
using MvvmCross.Base;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using RecyclerViewWidget = AndroidX.RecyclerView.Widget.RecyclerView;

namespace MvvmCross.DroidX.RecyclerView
{
    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }

        IMvxTemplateSelector ItemTemplateSelector { get; set; }

        ICommand ItemClick { get; set; }

        ICommand ItemLongClick { get; set; }

        int ItemCount { get; }

        object GetItem(int viewPosition);
    }

    public class MvxRecyclerAdapter : RecyclerViewWidget.Adapter, IMvxRecyclerAdapter
    {
        private IEnumerable _itemsSource;
        private IMvxTemplateSelector _itemTemplateSelector;

        public MvxRecyclerAdapter() : this(null)
        {
        }

        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext ?? MvxAndroidBindingContextHelpers.Current();
        }

        protected MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The binding context of the layout the list was inflated from (the rows inflate through its inflater).</summary>
        protected IMvxAndroidBindingContext BindingContext { get; }

        public ICommand ItemClick { get; set; }

        public ICommand ItemLongClick { get; set; }

        [MvxSetToNullAfterBinding]
        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource;
            set => SetItemsSource(value);
        }

        public virtual IMvxTemplateSelector ItemTemplateSelector
        {
            get => _itemTemplateSelector;
            set
            {
                if (_itemTemplateSelector == value) return;
                _itemTemplateSelector = value;
                if (_itemsSource != null) NotifyDataSetChanged();
            }
        }

        public override int ItemCount => _itemsSource.Count();

        public virtual object GetItem(int viewPosition) => _itemsSource.ElementAt(viewPosition);

        public override int GetItemViewType(int position)
            => (ItemTemplateSelector ?? throw new InvalidOperationException("The list has no item template")).GetItemViewType(GetItem(position));

        public override RecyclerViewWidget.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext);
        }

        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
            => bindingContext.BindingInflate(ItemTemplateSelector.GetItemLayoutId(viewType), parent, false);

        public override void OnBindViewHolder(RecyclerViewWidget.ViewHolder holder, int position)
        {
            if (holder is not MvxRecyclerViewHolder row) return;
            row.Adapter = this;
            row.DataContext = GetItem(position);
        }

        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (ReferenceEquals(_itemsSource, value)) return;
            if (_itemsSource is INotifyCollectionChanged old) old.CollectionChanged -= OnItemsSourceCollectionChanged;
            _itemsSource = value;
            if (_itemsSource is INotifyCollectionChanged now) now.CollectionChanged += OnItemsSourceCollectionChanged;
            NotifyDataSetChanged();
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(() => NotifyDataSetChanged(e));

        /// <summary>Tells the list which rows a collection change added, removed, replaced or moved.</summary>
        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    NotifyItemRangeInserted(e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    NotifyItemRangeRemoved(e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0:
                    NotifyItemRangeChanged(e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move when e.OldStartingIndex >= 0 && e.NewItems.Count == 1:
                    NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                default:
                    NotifyDataSetChanged();
                    break;
            }
        }
    }
}
