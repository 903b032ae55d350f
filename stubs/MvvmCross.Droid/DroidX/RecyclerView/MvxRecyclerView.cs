// Replacement of MvvmCross, written for this project: a recycler view bound to a list. From
// its layout element it reads the row template (local:MvxItemTemplate) or a template selector class
// (local:MvxTemplateSelector); its ItemsSource, ItemClick and ItemLongClick are its adapter's, so bindings set them.
using System;
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.Attributes;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.Views;

namespace MvvmCross.DroidX.RecyclerView
{
    [Register("mvvmcross.droidx.recyclerview.MvxRecyclerView")]
    public class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, new MvxRecyclerAdapter())
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, new MvxRecyclerAdapter())
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            if (adapter == null) return;
            if (GetLayoutManager() == null) SetLayoutManager(new LinearLayoutManager(context));
            var itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            var selector = MvxAttributeHelpers.ReadTemplateSelector(context, attrs) ?? new MvxDefaultTemplateSelector(itemTemplateId);
            selector.ItemTemplateId = itemTemplateId;
            adapter.ItemTemplateSelector = selector;
            Adapter = adapter;
        }

        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The bound adapter; a new one takes over the old one's items, template and commands.</summary>
        public IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set
            {
                var existing = Adapter;
                if (existing == value) return;
                if (existing != null && value != null)
                {
                    value.ItemsSource = existing.ItemsSource;
                    value.ItemTemplateSelector = existing.ItemTemplateSelector;
                    value.ItemClick = existing.ItemClick;
                    value.ItemLongClick = existing.ItemLongClick;
                }
                SetAdapter((AndroidX.RecyclerView.Widget.RecyclerView.Adapter)value);
            }
        }

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateSelector?.ItemTemplateId ?? 0;
            set => Adapter.ItemTemplateSelector = new MvxDefaultTemplateSelector(value);
        }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => Adapter?.ItemTemplateSelector;
            set => Adapter.ItemTemplateSelector = value;
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set => Adapter.ItemClick = value;
        }

        public ICommand ItemLongClick
        {
            get => Adapter?.ItemLongClick;
            set => Adapter.ItemLongClick = value;
        }
    }
}
