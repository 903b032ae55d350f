// Stand-in of the AndroidX libraries (fragment), written for this project: a pager adapter whose pages are
// fragments, added to the pager (their container) through the fragment manager and found again by their tag.
using System;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace AndroidX.Fragment.App
{
    public abstract partial class FragmentPagerAdapter : PagerAdapter
    {
        private readonly FragmentManager _manager;
        private FragmentTransaction _transaction;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            _manager = fm;
        }

        protected FragmentPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (container.Id == View.NoId) throw new Java.Lang.IllegalStateException("ViewPager with adapter " + this + " requires a view id");
            var tag = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = _manager.FindFragmentByTag(tag);
            if (fragment == null)
            {
                fragment = GetItem(position);
                (_transaction ??= _manager.BeginTransaction()).Add(container.Id, fragment, tag);
            }
            else if (fragment.View != null && fragment.View.Parent == null)
            {
                container.AddView(fragment.View);
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // Only the page's view is taken out here and the fragment stays added, whereas
            // AndroidX detaches the fragment in the pending transaction.
            if (@object is Fragment fragment && fragment.View?.Parent is ViewGroup parent) parent.RemoveView(fragment.View);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            _transaction?.CommitNowAllowingStateLoss();
            _transaction = null;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => @object is Fragment fragment && fragment.View == view;
    }
}
