// Replacement of MvvmCross, written for this project: a pager adapter bound to a list. Each
// page is inflated (with its bindings) from ItemTemplateId, its data context the page's item; tapping a page
// runs ItemClick with its item. Its pages follow ItemsSource's collection changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxBindablePagerAdapter : PagerAdapter
    {
        private readonly Dictionary<View, IMvxAndroidBindingContext> _pages = new Dictionary<View, IMvxAndroidBindingContext>();
        private IEnumerable _itemsSource;

        public MvxBindablePagerAdapter(Context context) : this(context, MvxAndroidBindingContextHelpers.Current())
        {
        }

        public MvxBindablePagerAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            Context = context;
            BindingContext = bindingContext;
        }

        protected MvxBindablePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        protected IMvxAndroidBindingContext BindingContext { get; }

        public int ItemTemplateId { get; set; }

        public ICommand ItemClick { get; set; }

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (ReferenceEquals(_itemsSource, value)) return;
                if (_itemsSource is INotifyCollectionChanged old) old.CollectionChanged -= OnCollectionChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged now) now.CollectionChanged += OnCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        public override int Count => _itemsSource.Count();

        public virtual object GetRawItem(int position) => _itemsSource.ElementAt(position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var item = GetRawItem(position);
            var pageContext = new MvxAndroidBindingContext(Context, BindingContext?.LayoutInflaterHolder, item);
            var view = pageContext.BindingInflate(ItemTemplateId, container, false);
            view.Click += (sender, e) =>
            {
                if (ItemClick?.CanExecute(item) == true) ItemClick.Execute(item);
            };
            _pages[view] = pageContext;
            container.AddView(view);
            return view;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var view = (View)@object;
            container.RemoveView(view);
            if (_pages.Remove(view, out var pageContext)) pageContext.ClearAllBindings();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

        public override int GetItemPosition(Java.Lang.Object @object) => PositionNone;

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(NotifyDataSetChanged);
    }
}
